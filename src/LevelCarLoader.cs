/*
 * Spawns the car named in SceneLoader.active_car when a level starts. Start first finds the camera
 * rig "CamKit" and the spawn object "CP" by name, because LoadAscCar reads both. The spawned car
 * and its CarDamage LevelBonus stay in public fields, and Instance holds the most recently awoken
 * loader.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;

public class LevelCarLoader : MonoBehaviour
{
    public GameObject CreatePoint;
    public AutoCam camkit;
    public int currentCarLevelBonus;
    public GameObject ActiveCar;

	public static LevelCarLoader Instance;

    private void Awake()
    {
		Instance = this;
    }

    void Start()
    {
        camkit = GameObject.Find("CamKit").GetComponent<AutoCam>();
        CreatePoint = GameObject.Find("CP");
        LoadAscCar(SceneLoader.active_car);
    }

    public void LoadAscCar(string carName)
    {
        Vector3 temp = CreatePoint.transform.position;
        // Only the height is replaced, so the car appears at CP's x and z but always 1.5 units up.
        temp.y = 1.5f;
        GameObject data = Resources.Load("CARS/" + carName, typeof(GameObject)) as GameObject;
        ActiveCar = Instantiate(data, temp, CreatePoint.transform.rotation);
        ActiveCar.name = data.name;
        ActiveCar.GetComponent<CarColorPalet>().ExternalRefreshColor();
        currentCarLevelBonus = ActiveCar.GetComponent<CarDamage>().LevelBonus;
        camkit._SetTarget(ActiveCar.transform);
    }

}
