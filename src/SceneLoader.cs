/*
 * Lets any code ask for a scene change through static methods that only set static flags. An
 * active SceneLoader instance polls those flags in Update, shows loaderParent, starts an
 * asynchronous load and copies its progress into progressBar. If no instance is present, the
 * requests are never acted on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class SceneLoader : MonoBehaviour {
    static string scenename = string.Empty;
    public GameObject loaderParent;
    public UIProgressBar progressBar;
    public static int _levelNo;
    public static bool openlevel;
    static int MaxLevel = 100;
    AsyncOperation asyLoader;
    bool enPbar;
    static bool gomain, openlevelname;
    public static string active_car = "Jeep_03";
    // Update is called once per frame
    void Update () {
        if (openlevel)
        {
            loaderParent.SetActive(true);
            openlevel = false;
            // Level scenes are named T1_ plus a two-digit number, so level 7 loads T1_07.
            asyLoader = SceneManager.LoadSceneAsync("T1_" + _levelNo.ToString("00"));
            enPbar = true;
        }
        if (enPbar)
        {
            // Once any load has started, the load progress is copied to the bar every frame.
            progressBar.value = asyLoader.progress;
        }
        if (gomain)
        {
            loaderParent.SetActive(true);
            asyLoader = SceneManager.LoadSceneAsync("Main");
            enPbar = true;
            gomain = false;
        }
        if (openlevelname)
        {
            openlevelname = false;
            loaderParent.SetActive(true);
            asyLoader = SceneManager.LoadSceneAsync(scenename);
            enPbar = true;
        }
    }
    public static void OpenLevelName(string name)
    {
        // Needs an active object named DATABASE that has a MusicManager. Otherwise Find returns
        // null and this call throws.
        GameObject.Find("DATABASE").GetComponent<MusicManager>().OpenGamePlay();
        scenename = name;
        openlevelname = true;
    }
    public static void OpenLavel(int levelNo)
    {
        GameObject.Find("DATABASE").GetComponent<MusicManager>().OpenGamePlay();
        _levelNo = levelNo;
        openlevel = true;
    }
    public static void RestartLevel()
    {
        scenename = SceneManager.GetActiveScene().name;
        openlevelname = true;
    }

    public static void NextLevel()
    {
        // After level 100 the player goes back to the main menu instead of loading another level.
        if(_levelNo == MaxLevel)
        {
            GoMain();
            return;
        }
        _levelNo++;
        openlevel = true;
    }
    public static void GoMain()
    {
        GameObject.Find("DATABASE").GetComponent<MusicManager>().OpenMainMenu();
        gomain = true;
    }
}
