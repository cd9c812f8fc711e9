// Plain stand-ins for NWH Wheel Controller 3D (vehicle physics), Realistic Engine Sound (audio),
// Standard Assets' AutoCam (camera rig) and Unbiased Time: their fields hold what the scripts set.
using System;
using UnityEngine;

namespace NWH.WheelController3D
{
    public class CarController : MonoBehaviour
    {
        public bool garageMode;
        public float carRpm;
    }

    [Serializable]
    public class Wheel
    {
        public float tireRadius;
        public void ResetSetting(WheelController wc) { }
    }

    public class WheelController : MonoBehaviour
    {
        public Wheel wheel = new Wheel();
        public float radius;
        public float springLength;
        public float springMaximumForce;
        public float rimOffset;
        public GameObject Visual;
        public void Restart() { }
    }
}

public class RealisticEngineSound_mobile : MonoBehaviour
{
    public float engineCurrentRPM;
}

namespace UnityStandardAssets.Cameras
{
    public class AutoCam : MonoBehaviour
    {
        public Transform target;
        public void _SetTarget(Transform newTransform) { target = newTransform; }
    }
}

public class UnbiasedTime
{
    public static readonly UnbiasedTime Instance = new UnbiasedTime();
    public DateTime Now() { return DateTime.Now; }
}
