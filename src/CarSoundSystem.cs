/*
 * Drives the engine sound component's RPM from the car controller each frame. The sound object is
 * off in garage mode and otherwise follows GameDB.SFX_EN. After the finish line event, the RPM
 * eases toward zero instead.
 */
using UnityEngine;
using NWH.WheelController3D;

public class CarSoundSystem : MonoBehaviour
{
    [Header("V2 Control")]
    public CarController CControl;

    [Header("Car Sound Prefab")]
    public RealisticEngineSound_mobile RC;

    public float rpm;
    public float accelerationSpeed = 1000f;
    public float maxRPM = 7000;
    public float idle = 900;

    public static bool SFX;

    /// <summary>
    /// Cleared by the finish line handler; no code here sets it back to true.
    /// </summary>
    bool en = true;


    void Awake()
    {
        RC.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        FinishDedect._OnFinishLine -= FinishDedect__OnFinishLine;
    }

    void OnEnable()
    {
        FinishDedect._OnFinishLine += FinishDedect__OnFinishLine;
    }


    void FinishDedect__OnFinishLine()
    {
        en = false;
    }

    void Start()
    {
        rpm = idle;

        if (CControl.garageMode == false)
        {
            RC.gameObject.SetActive(GameDB.SFX_EN);
        }
    }

    void Update()
    {

        if (CControl.garageMode == true)
        {
            RC.gameObject.SetActive(false);
            return;
        }

        if (en == false)
        {
            RC.engineCurrentRPM = Mathf.Lerp(RC.engineCurrentRPM, 0, Time.deltaTime * 1f);
            return;
        }

        // With the defaults, a carRpm of 0.5 gives 500, which is raised to the 900 idle; 3 gives
        // 3000; anything above 7 is capped at 7000.
        rpm = (Mathf.Abs(CControl.carRpm)) * accelerationSpeed;
        rpm = Mathf.Clamp(rpm, idle, maxRPM);
        RC.engineCurrentRPM = rpm;

    }

}
