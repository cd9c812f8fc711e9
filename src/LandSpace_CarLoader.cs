/*
 * Spawns the car named in SceneLoader.active_car when the scene starts. It loads the car's prefab
 * from Resources under "CARS/" and places it at CreatePoint, then refreshes its colours. It points
 * the AutoCam at the car and exposes it through the static ACTIVE_CAR.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;

public class LandSpace_CarLoader : MonoBehaviour
{
    public GameObject CreatePoint;
    public AutoCam camkit;
    public static GameObject ACTIVE_CAR;

    void Start()
    {
        LoadAscCar(SceneLoader.active_car);
    }

    public void LoadAscCar(string carName)
    {
        GameObject data = Resources.Load("CARS/" + carName, typeof(GameObject)) as GameObject;
        GameObject activeCar = Instantiate(data, CreatePoint.transform.position, CreatePoint.transform.rotation);
        activeCar.name = data.name;
        activeCar.GetComponent<CarColorPalet>().ExternalRefreshColor();
        camkit._SetTarget(activeCar.transform);
        ACTIVE_CAR = activeCar;
    }

}
