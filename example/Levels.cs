/*
 * Assembles each kind of driving scene from code. BuildCommon makes what every scene shares:
 * ground, a spawn point, a camera rig with three cameras, GUI panels, steering controls, damage
 * and FPS labels, and a scene loader. It returns the handles the later steps need. Each public
 * builder calls it first, then adds its own manager script and wires the pause panel to that
 * script's handlers. Mission and bonus scenes link trailer, load and end point through a shared
 * mission id.
 */
using System.Collections.Generic;
using NWH.WheelController3D;
using UnityEngine;
using UnityStandardAssets.Cameras;
using static Ui;

/// <summary>The level scenes: challenge levels, race courses, missions, bonus levels, free drive, tuning.</summary>
public static class Levels
{
    /// <summary>What every driving scene has: camera rig, spawn point, controls, damage view, loader.</summary>
    class Common
    {
        /// <summary>
        /// These handles are kept for the per-mode builders. controls and buttons are shown panels,
        /// pausePanel starts hidden, and each mode's manager receives all three.
        /// </summary>
        public GameObject gui, controls, buttons, pausePanel;
        public AutoCam camkit;
        /// <summary>
        /// The spawn point is handed on only to LandSpace_CarLoader in mission and bonus scenes.
        /// The other modes do not pass it on.
        /// </summary>
        public GameObject createPoint;
    }

    static Common BuildCommon()
    {
        Common c = new Common();
        // This is a flat 80 by 80 collider tagged ground, centred one unit below the origin, so
        // its top face sits at height -0.5.
        Add<BoxCollider>(Obj("Ground", null, true, "ground"), b => { b.center = new Vector3(0, -1, 0); b.size = new Vector3(80, 1, 80); });
        c.createPoint = Obj("CP");
        GameObject rig = Obj("CamKit");
        c.camkit = Add<AutoCam>(rig);
        List<GameObject> cams = new List<GameObject>();
        foreach (string n in new[] { "Cam_Chase", "Cam_Top", "Cam_Inside" })
        {
            GameObject cam = Obj(n, rig);
            // A culling mask of 1 selects layer 0 alone. Each camera starts 3 units up and 8 back
            // from the rig.
            Add<Camera>(cam, k => k.cullingMask = 1);
            cam.transform.localPosition = new Vector3(0, 3, -8);
            cams.Add(cam);
        }
        Add<CameraShake>(cams[0]);
        // The UI camera sees only UiLayer, which is the layer the GUI root is put on just below.
        // It sits 10 units back.
        Add<Camera>(Obj("UICamera"), k => k.cullingMask = 1 << UiLayer).transform.position = new Vector3(0, 0, -10);

        c.gui = Obj("GUI");
        c.gui.layer = UiLayer;
        c.controls = Panel("Controls", c.gui);
        c.buttons = Panel("Buttons", c.gui);
        c.pausePanel = Panel("PausePanel", c.gui, false);
        Add<CamSelecter>(Obj("CamSelecter"), s => s.camList = cams);
        Label("cam_name", c.buttons);
        Clickable<CamSelectButton>("CamButton", c.buttons);

        // The steering script sits on the controls panel, and its wheel, pedal, arrow and gear
        // parts are children of that panel. Most of them carry the tags steeringwheel, gas, brake,
        // left or right.
        direksiyon_v1 d = Add<direksiyon_v1>(c.controls);
        d.direksiyonButton = Obj("WheelGroup", c.controls);
        d.direksiyon = Obj("Wheel", d.direksiyonButton, true, "steeringwheel");
        Box(d.direksiyon, 250, 250, 250);
        d.direksiyonTexture = Sprite("WheelSprite", d.direksiyonButton).gameObject;
        d.gazSprite = Sprite("Gas", c.controls).gameObject;
        d.gazSprite.tag = "gas";
        Box(d.gazSprite, 1750, 200, 150);
        d.frenSprite = Sprite("Brake", c.controls).gameObject;
        d.frenSprite.tag = "brake";
        Box(d.frenSprite, 1550, 200, 150);
        // This second brake sprite starts hidden and carries the brake tag, like the first one.
        d.frenGyro = Sprite("BrakeGyro", c.controls, false).gameObject;
        d.frenGyro.tag = "brake";
        Box(d.frenGyro, 250, 200, 150);
        d.LeftRightButtons = Obj("LeftRight", c.controls);
        Box(Obj("Left", d.LeftRightButtons, true, "left"), 150, 200, 150);
        Box(Obj("Right", d.LeftRightButtons, true, "right"), 400, 200, 150);
        d.vitesSprite = Button("Gear", c.controls, d, "OnClickVites");
        d.debugAngle = Label("DebugAngle", c.controls);
        d.gazNorm = "gas"; d.gazClick = "gas_pressed";
        d.frenNorm = "brake"; d.frenClick = "brake_pressed";
        d.vites_d = "gear_d"; d.vites_r = "gear_r";

        GUIDamageView damage = Add<GUIDamageView>(Label("DamageLabel", c.gui).gameObject);
        damage.tAlpha = Tween(damage.gameObject, 1, damage, "finishTween");
        Add<FpsRead>(Obj("FPS"), f => f.fpsLabel = Label("FpsText", c.gui));
        // Every driving scene gets a hidden loader panel with a progress bar under its GUI root.
        MainScene.LoaderFor(c.gui);
        return c;
    }

    /// <summary>
    /// Places a 20 by 5 by 1 trigger across the track at depth z, with a detector of type T on it.
    /// Only start and finish detectors get a mask. That mask holds just the bit of CarLayer, the
    /// layer Cars.Build puts each car on.
    /// </summary>
    static GameObject Line<T>(string name, float z) where T : MonoBehaviour, new()
    {
        GameObject line = Obj(name);
        Add<BoxCollider>(line, b => { b.isTrigger = true; b.size = new Vector3(20, 5, 1); }).transform.position = new Vector3(0, 0, z);
        T detector = Add<T>(line);
        if (detector is StartDedect s) s.mask = 1 << CarLayer;
        if (detector is FinishDedect f) f.mask = 1 << CarLayer;
        return line;
    }

    /// <summary>The pause button and the pause panel's buttons, wired to one script's handlers.</summary>
    static void PauseButtons(Common c, MonoBehaviour target, string pause, string contunie, string main, string restart = null)
    {
        Button("Pause", c.buttons, target, pause);
        Button("Continue", c.pausePanel, target, contunie);
        // With no restart handler, the exit button is named PauseExit and no restart button is
        // made. When a restart handler is given, the exit button is named PauseMain and a restart
        // button follows.
        Button(restart == null ? "PauseExit" : "PauseMain", c.pausePanel, target, main);
        if (restart != null) Button("PauseRestart", c.pausePanel, target, restart);
    }

    /// <summary>A level manager with its pause and success panels, and the car loader beside it.</summary>
    static GUILevelManager Manager(Common c)
    {
        // Challenge and free drive share this setup. GUILevelManager and LevelCarLoader sit on one
        // Manager object, and every pause, success and completion button targets that manager.
        GameObject m = Obj("Manager");
        GUILevelManager lm = Add<GUILevelManager>(m);
        Add<LevelCarLoader>(m);
        lm.panelControls = c.controls;
        lm.panelButtons = c.buttons;
        lm.panelPause = c.pausePanel;
        PauseButtons(c, lm, "Click_Pause", "Click_Contunie", "Click_Main", "Click_Restart");
        lm.panelSuccess = Panel("SuccessPanel", c.gui, false);
        lm.damageLB = Label("DamageValue", lm.panelSuccess);
        lm.totalPoint = Label("TotalValue", lm.panelSuccess);
        Label("succesPoint", lm.panelSuccess);
        Add<GUILocalizeCombine>(Label("DamageTitle", lm.panelSuccess).gameObject, g => { g.KEY_1 = "DAMAGE"; g.KEY_2 = "TOTAL"; });
        Button("Next", lm.panelSuccess, lm, "Click_Next");
        Button("SuccessMain", lm.panelSuccess, lm, "Click_Main");
        Button("SuccessRestart", lm.panelSuccess, lm, "Click_Restart");
        lm.videoAd = Button("VideoAd", lm.panelSuccess, lm, "videoAdClick", false);
        lm.FullyCompleted = Panel("FullyCompleted", c.gui, false);
        Button("CompletedMain", lm.FullyCompleted, lm, "Click_Main");
        return lm;
    }

    public static void Challenge()
    {
        Common c = BuildCommon();
        Manager(c);
        Add<GUILevelNoView>(Label("LevelName", c.gui).gameObject, v => v.filter = "T1_");
        // The start line is at z 10 and the finish at z 60, with a wall collider at z 30 between
        // them.
        Line<StartDedect>("StartLine", 10);
        Line<FinishDedect>("FinishLine", 60);
        Add<BoxCollider>(Obj("Wall")).transform.position = new Vector3(0, 0, 30);
    }

    public static void FreeDrive(bool editorTools)
    {
        Common c = BuildCommon();
        Manager(c);
        // Without editor tools, a free drive scene has only the common parts plus the level
        // manager. With them, it also gets a screenshot tool, light probes, a probe scanner rig
        // and a two-wheel rig for radius changes.
        if (!editorTools) return;
        Add<BrireVelScreenShoot>(Obj("ScreenShooter"), s => { s.myCamera = c.camkit.GetComponent<Camera>(); s.filePath = Application.persistentDataPath; });
        Add<LightProbeGroup>(Obj("LightProbes"));
        GameObject scanner = Obj("LazerScanner");
        scanner.transform.localPosition = new Vector3(-10, 5, 0);
        // Three scan probes are spaced 4 units apart, at z 0, 4 and 8 relative to the scanner.
        // Each is turned 90 degrees about X, so its forward axis points straight down.
        for (int i = 0; i < 3; i++)
        {
            GameObject probe = Obj("ScanProbe_" + i, scanner);
            probe.transform.localPosition = new Vector3(0, 0, i * 4);
            probe.transform.localRotation = Quaternion.Euler(90, 0, 0);
        }
        Add<LazerProbeScaner>(scanner, l => l.hitPoints = new List<Vector3>());
        GameObject end = Obj("ScanEnd");
        end.transform.localPosition = new Vector3(10, 5, 0);
        // The probe scanner runs from the scanner at x -10 to the end point at x 10, both 5 units
        // up.
        Add<ProbeReplace>(Obj("ProbeScanner"), p => { p.LazerScaner = scanner; p.EndPoint = end; p.ScanSpeed = 5; });
        GameObject rig = Obj("RadiusRig");
        List<WheelController> wheels = new List<WheelController>();
        for (int i = 0; i < 2; i++)
        {
            GameObject w = Obj("RigWheel_" + i, rig);
            wheels.Add(Add<WheelController>(w, wc => wc.Visual = Obj("RigVisual_" + i, w)));
        }
        // The rig wheels get the same radius, spring and offset limits that Cars.Build gives
        // MechanicTuning, except that no maximum spring length is set here.
        Add<radiusChanger>(rig, r =>
        {
            r.Wc = wheels;
            r.wheelRadius = 0.5f; r.minRadius = 0.3f; r.maxRadius = 0.4f;
            r.springLength = 0.5f; r.minSpringLength = 0.2f;
            r.springStrength = 0.5f; r.minSpringStrength = 20000; r.maxSpringStrength = 30000;
            r.wheelOfset = 0.5f; r.maxOffset = 0.2f;
        });
    }

    public static void Racecourse(RacecourseMode.ScoreType type, int limit)
    {
        Common c = BuildCommon();
        // Race courses skip Manager and wire RacecourseMode directly: its pause handlers, time
        // label, time-out and success panels, send-score button and three limit labels.
        GameObject m = Obj("Manager");
        Add<LevelCarLoader>(m);
        RacecourseMode r = Add<RacecourseMode>(m);
        r.scoreType = type;
        r.controlPanel = c.controls;
        r.buttonsPanel = c.buttons;
        r.pausePanel = c.pausePanel;
        PauseButtons(c, r, "ClickPause", "ClickContunie", "ClickMain", "ClickRestart");
        r.timeLB = Label("Time", c.gui, "0");
        r.timeOutPanel = Panel("TimeOutPanel", c.gui, false);
        r.successPanel = Panel("SuccessPanel", c.gui, false);
        r.successTimeLB = Label("SuccessTime", r.successPanel);
        r.damageLB = Label("DamageValue", r.successPanel);
        r.bonusLB = Label("BonusValue", r.successPanel);
        r.totalLB = Label("TotalValue", r.successPanel);
        Button("SuccessMain", r.successPanel, r, "ClickMain");
        Button("SuccessRestart", r.successPanel, r, "ClickRestart");
        GameObject send = Button("SendScore", r.successPanel, r, "SendScore");
        r.sendScoreButton = send.GetComponent<UISprite>();
        r.sendScoreLB = Label("SendScoreText", send, "SEND SCORE");
        r.limitLb01 = Label("Limit_01", c.gui);
        r.limitLb02 = Label("Limit_02", c.gui);
        r.limitLb03 = Label("Limit_03", c.gui);
        // The limits grow from the given one using integer arithmetic. A limit of 5 yields 5, 7
        // and 10, because 15 / 2 truncates to 7. The bonuses fall in the same order: 3000, 2000,
        // 1000.
        r.limit_01 = limit; r.limit_02 = limit * 3 / 2; r.limit_03 = limit * 2;
        r.bonus_01 = 3000; r.bonus_02 = 2000; r.bonus_03 = 1000;
        Line<StartDedect>("StartLine", 10);
        Line<FinishDedect>("FinishLine", 60);
    }

    static LandSpace_CarLoader CarLoader(Common c, GameObject manager)
    {
        return Add<LandSpace_CarLoader>(manager, l => { l.CreatePoint = c.createPoint; l.camkit = c.camkit; });
    }

    /// <summary>A trailer with its hitch, its load and its end point, linked by missionID.</summary>
    static Dorse Trailer(string suffix, int id, int coin, GameObject load)
    {
        // Trailers are spread along x by id, 10 units apart and 20 units down the track. For
        // example, mission 2's trailer sits at (20, 0, 20).
        GameObject trailer = Obj("Trailer" + suffix);
        trailer.transform.position = new Vector3(id * 10, 0, 20);
        Add<MissionKit>(trailer, k => { k.missionID = id; k.successCoin = coin; });
        Add<Rigidbody>(trailer);
        Add<BoxCollider>(trailer, b => b.size = new Vector3(2, 2, 6));
        HingeJoint hinge = Add<HingeJoint>(trailer);
        Dorse dorse = Add<Dorse>(trailer);
        dorse.startFlag = Sprite("StartFlag" + suffix, trailer).gameObject;
        dorse.finishFlag = Sprite("FinishFlag" + suffix, trailer).gameObject;
        GameObject connector = Obj("Connector" + suffix, trailer, true, "JointConnector");
        Add<BoxCollider>(connector, b => b.isTrigger = true);
        // The point flag is made with no parent, so it does not move with the trailer.
        Add<JointConnector>(connector, j => { j.kasaJoint = hinge; j.dorse = trailer; j.pointFlag = Sprite("PointFlag" + suffix, null).gameObject; });
        // The load is reparented under the trailer before its own rigidbody and collider are
        // added. Callers can adjust that rigidbody afterwards, as Bonus does.
        load.transform.SetParent(trailer.transform);
        Add<Rigidbody>(load);
        Add<BoxCollider>(load);
        return dorse;
    }

    public static void LandSpace(int missions)
    {
        // Builds one trailer, load and end point for each mission id from 1 to missions. A count
        // of 0 or less makes no missions.
        Common c = BuildCommon();
        GameObject m = Obj("Manager");
        CarLoader(c, m);
        Add<LandSpaceManager>(m);
        MissionGUI g = Add<MissionGUI>(m);
        g.missionCount = missions;
        g.controlPanel = c.controls;
        g.buttonsPanel = c.buttons;
        g.pausePanel = c.pausePanel;
        g.missionLB = Label("MissionLabel", c.gui);
        PauseButtons(c, g, "ClickPause", "ClickContunie", "ClickMain", "ClickRestart");
        // The success and error panels each sit under their own script object and start hidden.
        // Each has a tween of length 2 that calls that script's finishTweenAlpha.
        g.missionEndPanel = Add<GUIPanel_MissionSuccess>(Obj("MissionSuccess"));
        g.missionEndPanel.panel = Panel("MissionSuccessPanel", c.gui, false);
        g.missionEndPanel.addCoinLabel = Label("MissionCoin", g.missionEndPanel.panel);
        Tween(g.missionEndPanel.panel, 2, g.missionEndPanel, "finishTweenAlpha");
        g.missionErrorPanel = Add<GUIPanel_MissionError>(Obj("MissionError"));
        g.missionErrorPanel.panel = Panel("MissionErrorPanel", c.gui, false);
        Label("MissionErrorText", g.missionErrorPanel.panel, "MISSION FAILED");
        Tween(g.missionErrorPanel.panel, 2, g.missionErrorPanel, "finishTweenAlpha");
        GUIPanel_MissionResult result = g._GUIPanel_MissionResult = Add<GUIPanel_MissionResult>(Panel("MissionResult", c.gui, false));
        result.lbTotal = Label("ResultTotal", result.gameObject);
        result.lbSuccess = Label("ResultSuccess", result.gameObject);
        result.lbError = Label("ResultError", result.gameObject);
        result.lbBonus = Label("ResultBonus", result.gameObject);
        Button("ResultHome", result.gameObject, result, "ClickHome");
        Button("ResultRestart", result.gameObject, result, "ClickRestart");
        Add<MissionNavigation>(Obj("Navigation"), n => n.pointer = Sprite("NavArrow", c.gui).gameObject);
        for (int id = 1; id <= missions; id++)
        {
            // Load, trailer and end point all carry a MissionKit with the same id. For example,
            // mission 3 pays 3000 coins, and its end point stands at (30, 0, 100), straight ahead
            // of its trailer at (30, 0, 20).
            GameObject load = Obj("Load_" + id);
            Add<MissionKit>(load, k => k.missionID = id);
            Add<LoadItem>(load);
            Dorse dorse = Trailer("_" + id, id, 1000 * id, load);
            GameObject end = Obj("EndPoint_" + id, null, true, "EndMissionPoint");
            end.transform.position = new Vector3(id * 10, 0, 100);
            Add<MissionKit>(end, k => k.missionID = id);
            Add<BoxCollider>(end, b => b.isTrigger = true);
            dorse.finishTarget = end;
        }
    }

    public static void Bonus()
    {
        // Bonus uses one trailer with id 1 and no coin reward. Its pause panel gets no restart
        // handler, so the PauseExit button calls GoExit.
        Common c = BuildCommon();
        GameObject m = Obj("Manager");
        CarLoader(c, m);
        GUIBonusLevel b = Add<GUIBonusLevel>(m, x => x.addCoin = 5000);
        b.controlPanel = c.controls;
        b.buttonsPanel = c.buttons;
        b.pausePanel = c.pausePanel;
        PauseButtons(c, b, "ClickPause", "ClickContunie", "GoExit");
        b.endPanel = Panel("EndPanel", c.gui, false);
        b.succecText = Label("SuccessText", b.endPanel, "BONUS +5,000").gameObject;
        b.errorText = Label("ErrorText", b.endPanel, "FAILED").gameObject;
        Button("EndMain", b.endPanel, b, "ClickGoMain");
        // The try-again button keeps timer key TRY_AGAIN and back time 5. It starts with its
        // collider disabled, so NGUI delivers it no clicks.
        tryAgainButton retry = Clickable<tryAgainButton>("TryAgain", b.endPanel, t => { t.timerKey = "TRY_AGAIN"; t.backTime = 5; });
        retry.tryLB = Label("TryAgainText", retry.gameObject);
        retry.coll = retry.GetComponent<BoxCollider>();
        retry.coll.enabled = false;
        GameObject load = Obj("BonusLoad");
        Add<BonusLoad>(load);
        Dorse dorse = Trailer("", 1, 0, load);
        // These two lines need the rigidbody that Trailer added to the load, so they must come
        // after that call. They hold the load still and without gravity.
        load.GetComponent<Rigidbody>().isKinematic = true;
        load.GetComponent<Rigidbody>().useGravity = false;
        GameObject end = Obj("EndBonusPoint", null, true, "EndBonusPoint");
        // Unlike mission end points, which take their x from the id, this end point stands at (0,
        // 0, 100).
        end.transform.position = new Vector3(0, 0, 100);
        Add<BoxCollider>(end, x => x.isTrigger = true);
        dorse.finishTarget = end;
    }

    public static void Tuning()
    {
        // Tuning reuses the common scene but adds no level manager or pause wiring. Instead it
        // adds four sliders, save, defaults and exit buttons, and a native message panel.
        Common c = BuildCommon();
        Add<LevelCarLoader>(Obj("Manager"));
        GUITuning t = Add<GUITuning>(Obj("TuningGUI"));
        UISlider Slider(string name, string method)
        {
            // Each slider's change delegate passes the slider's value field to the named GUITuning
            // method. Dragging a slider therefore calls that handler with the new value.
            UISlider s = Add<UISlider>(Obj("Slider_" + name, c.gui));
            EventDelegate d = new EventDelegate(t, method);
            d.parameters = new[] { new EventDelegate.Parameter(s, "value") };
            s.onChange.Add(d);
            return s;
        }
        t.SLD_WheelRadius = Slider("WheelRadius", "OnChange_WheelRadius");
        t.SLD_SpringLength = Slider("SpringLength", "OnChange_SpringLength");
        t.SLD_SpringStrength = Slider("SpringStrength", "OnChange_SpringStrength");
        t.SLD_WheelOffset = Slider("WheelOffset", "OnChange_WheelOffset");
        Button("Save", c.gui, t, "Save");
        Button("Defaults", c.gui, t, "SetDefaults");
        Button("Exit", c.gui, t, "Exit");
        MainScene.NativeMessageFor(c.gui);
    }
}
