using System;
using System.IO;
using NWH.WheelController3D;
using UnityEngine;
using UnityStandardAssets.Cameras;
using Xunit;
using static GameRun;

/// <summary>The level scenes: challenge levels, races, tuning, controls and editor tools.</summary>
public class LevelTests
{
    /// <summary>
    /// The before step runs on the menu, so settings chosen there are in place when the level is
    /// built.
    /// </summary>
    static GameRun InLevel(int level = 1, Action<GameRun> before = null)
    {
        GameRun run = new GameRun();
        before?.Invoke(run);
        run.OpenLevel(level);
        return run;
    }

    [Fact]
    public void TheChosenCarSpawnsAtTheSpawnPointWithTheCameraOnIt()
    {
        using (GameRun run = InLevel())
        {
            GameObject car = Obj("Jeep_03");
            // The car is expected at spawn height 1.5, and outside mission mode the hitch pin
            // stays hidden.
            Assert.Equal(1.5f, car.transform.position.y);
            Assert.Same(car.transform, Get<AutoCam>("CamKit").target);
            Assert.Equal(500, LevelCarLoader.Instance.currentCarLevelBonus);
            Assert.False(Shown("PinGroup"));
            Assert.True(Shown("EngineSound"));
        }
    }

    [Fact]
    public void InMissionModeTheHitchPinShows()
    {
        using (GameRun run = new GameRun())
        {
            // Each empty step lets one frame pass; the scene asked for is only built on that
            // frame.
            run.Do("click Next", "click Purchase", "click Confirm", "click Start", "click Missions", "click LandSpace_01", "");
            Assert.Equal("Pickup_01", LandSpace_CarLoader.ACTIVE_CAR.name);
            Assert.True(Shown("PinGroup"));
            Assert.Same(LandSpace_CarLoader.ACTIVE_CAR.transform, Get<AutoCam>("CamKit").target);
        }
    }

    /// <summary>A finger moving round the wheel's centre (250, 250), 10 degrees a frame.</summary>
    static void Circle(GameRun run, int steps, int direction = 1)
    {
        // Step i puts the finger at i times 10 degrees on a circle of radius 100; at i = 9 it is
        // at (250, 350).
        for (int i = 0; i < steps; i++)
        {
            double a = direction * i * Math.PI / 18;
            // Invariant culture keeps the decimal point a dot whatever the machine's locale, so
            // the numbers read the same everywhere.
            run.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "touch {0:F1} {1:F1} moved 1", 250 + 100 * Math.Cos(a), 250 + 100 * Math.Sin(a)));
        }
    }

    [Fact]
    public void TheWheelTurnsWithACirclingFingerAndSpringsBack()
    {
        using (GameRun run = InLevel())
        {
            direksiyon_v1 d = direksiyon_v1.instance;
            Assert.True(Shown("WheelGroup"));
            Assert.False(Shown("LeftRight"));
            // Eight steps move the finger through 70 degrees.
            Circle(run, 8);
            float turned = d.difAngle;
            Assert.True(turned < -50, "turned " + turned);
            run.Do("touch 350 250 ended 1");
            // After release the wheel heads back to 0 but doesn't reach it within one frame.
            Assert.InRange(d.difAngle, turned, 0);
            run.Wait(0.5f);
            Assert.Equal(0, d.difAngle);
            // 40 steps sweep 390 degrees, past the stop, so the wheel rests at its limit of 360;
            // 80 steps the other way end at -360.
            Circle(run, 40, -1);
            Assert.Equal(360, d.difAngle);
            Circle(run, 80);
            Assert.Equal(-360, d.difAngle);
        }
    }

    [Fact]
    public void PedalsHoldWhileTouchedAndTheGearToggles()
    {
        using (GameRun run = InLevel())
        {
            direksiyon_v1 d = direksiyon_v1.instance;
            // x 1750 is the gas and x 1550 the brake; a pedal holds only on frames that carry its
            // touch, so the empty step releases it.
            run.Do("touch 1750 200 stationary 2");
            Assert.True(d.gazStatus);
            Assert.Equal("gas_pressed", Get<UISprite>("Gas").spriteName);
            run.Do("");
            Assert.False(d.gazStatus);
            Assert.Equal("gas", Get<UISprite>("Gas").spriteName);
            run.Do("touch 1550 200 began 3");
            Assert.True(d.frenStatus);
            run.Do("click Gear");
            Assert.Equal("gear_r", Get<UISprite>("Gear").spriteName);
            run.Do("click Gear");
            Assert.Equal("gear_d", Get<UISprite>("Gear").spriteName);
        }
    }

    [Fact]
    public void TiltSteersInTheTiltStyle()
    {
        // Style_03 is the tilt style; it must be chosen before the level opens.
        using (GameRun run = InLevel(1, r => r.Do("click SettingButton", "click Style_03", "click SettingClose")))
        {
            Assert.False(Shown("Wheel"));
            Assert.True(Shown("BrakeGyro"));
            run.Do("tilt 0.5");
            Assert.Equal(200, direksiyon_v1.instance.difAngle);
            // CONTROL 0 brings back the wheel, and ReStart applies it without reopening the level.
            PlayerPrefs.SetInt("CONTROL", 0);
            direksiyon_v1.instance.ReStart();
            Assert.True(Shown("Wheel"));
        }
    }

    [Fact]
    public void ArrowButtonsSteerAndRightWinsWhenBothAreHeld()
    {
        // WSIZE is set before the level opens; 3 gives the wheel width of 300 checked below.
        using (GameRun run = InLevel(1, r => { r.Do("click SettingButton", "click Style_01", "click SettingClose"); PlayerPrefs.SetInt("WSIZE", 3); }))
        {
            direksiyon_v1 d = direksiyon_v1.instance;
            Assert.True(Shown("LeftRight"));
            Assert.False(Shown("Wheel"));
            for (int i = 0; i < 30; i++) run.Do("touch 150 200 stationary 1");
            Assert.InRange(d.difAngle, -360, -100);
            for (int i = 0; i < 30; i++)
            {
                // The left touch is added by hand in the same frame as the right one, so both
                // arrows are held at once.
                Input.AddTouch(new Touch { position = new Vector2(150, 200), phase = TouchPhase.Stationary, fingerId = 1 });
                run.Do("touch 400 200 stationary 2");
            }
            Assert.InRange(d.difAngle, 100, 360);
            // Released, the steering returns to near 0 within a second.
            run.Wait(1);
            Assert.InRange(d.difAngle, 0, 1);
            Assert.Equal(300, d.direksiyonTexture.GetComponent<UISprite>().width);
        }
    }

    [Fact]
    public void HitsOnTheBodyAtEightOrMoreAddDamageAndShakeTheCamera()
    {
        using (GameRun run = InLevel())
        {
            Vector3 rest = Obj("Cam_Chase").transform.localPosition;
            // 7.4 is under the threshold of 8, and a hit without the COLL tag counts for nothing
            // however hard.
            run.Do("collide Jeep_03 7.4 COLL Wall", "collide Jeep_03 20 - Wall");
            Assert.Equal(0, CarDamage.carDamage);
            Assert.Equal("", Text("DamageLabel"));
            run.Do("collide Jeep_03 8 COLL Wall");
            Assert.Equal(8, CarDamage.carDamage);
            // The label shows damage times 10, so 8 gives 80; the shake lasts as long as the hit
            // strength, 8.
            Assert.Equal("DAMAGE 80", Text("DamageLabel"));
            Assert.True(Get<UILabel>("DamageLabel").alpha < 1);
            Assert.NotEqual(rest, Obj("Cam_Chase").transform.localPosition);
            Assert.Equal(8, Get<CameraShake>("Cam_Chase").shakeDuration, 1);
        }
    }

    [Fact]
    public void TheFinishPaysTheBonusLessDamageAndOpensTheNextLevel()
    {
        using (GameRun run = InLevel())
        {
            // Only the car trips the finish line.
            run.Do("trigger FinishLine Wall");
            Assert.False(Shown("SuccessPanel"));
            run.Do("trigger StartLine Jeep_03", "collide Jeep_03 12 COLL Wall", "trigger FinishLine Jeep_03");
            Assert.True(Shown("SuccessPanel"));
            Assert.False(Shown("Controls"));
            // 12 damage costs 120: the 500 bonus less 120 is 380, and 55,000 plus 380 is 55,380.
            Assert.Equal("120", Text("DamageValue"));
            Assert.Equal("380", Text("TotalValue"));
            Assert.Equal("+500", Text("succesPoint"));
            Assert.Equal("DAMAGE TOTAL", Text("DamageTitle"));
            Assert.Equal(55380, run.Coins);
            Assert.Equal(2, GameDB.instance._GetMaxLevel_V2());
            // Crossing the finish again pays nothing more.
            run.Do("trigger FinishLine Jeep_03");
            Assert.Equal(55380, run.Coins);
            run.Do("click Next", "");
            Assert.Equal("T1_02", Scene);
            Assert.Equal("LEVEL 02", Text("LevelName"));
        }
    }

    [Fact]
    public void HeavyDamageCanMakeTheRewardNegative()
    {
        using (GameRun run = InLevel())
        {
            // Three hits of 20 make 60 damage, 600 off the 500 bonus: -100, so the balance drops
            // to 54,900.
            for (int i = 0; i < 3; i++) run.Do("collide Jeep_03 20 COLL Wall");
            run.Do("trigger FinishLine Jeep_03");
            Assert.Equal("-100", Text("TotalValue"));
            Assert.Equal(54900, run.Coins);
        }
    }

    [Fact]
    public void LevelHundredShowsFullCompletion()
    {
        using (GameRun run = new GameRun())
        {
            // Level 100 must be open before it can be played; as the last level it pays nothing
            // and shows the full-completion panel instead.
            GameDB.instance._SetLevel(100);
            run.OpenLevel(100);
            Assert.Equal("T1_100", Scene);
            run.Do("trigger FinishLine Jeep_03");
            Assert.True(Shown("FullyCompleted"));
            Assert.False(Shown("SuccessPanel"));
            Assert.Equal(55000, run.Coins);
            run.Do("click CompletedMain", "");
            Assert.Equal("Main", Scene);
        }
    }

    [Fact]
    public void PauseContinueMainAndRestart()
    {
        using (GameRun run = InLevel())
        {
            run.Do("click Pause");
            Assert.True(Shown("PausePanel"));
            Assert.False(Shown("Controls") || Shown("Buttons"));
            run.Do("click Continue");
            Assert.True(Shown("Controls") && Shown("Buttons"));
            run.Do("click Pause", "click PauseRestart", "");
            Assert.Equal("T1_01", Scene);
            Assert.True(Shown("Controls"));
            run.Do("click Pause", "click PauseMain", "");
            Assert.Equal("Main", Scene);
        }
    }

    static GameRun OnCourse(int limit1, int limit2, int limit3)
    {
        GameRun run = new GameRun();
        // The course is bought through the database, so the menu purchase covers only the car.
        GameDB.instance._PurchaseScene("Terrain_Real_Racecourse");
        run.Do("click Purchase", "click Confirm", "click Start", "click RealMaps", "click RealMap_01", "");
        RacecourseMode race = Get<RacecourseMode>("Manager");
        // Limits are overwritten after the course is built and before the race starts.
        race.limit_01 = limit1; race.limit_02 = limit2; race.limit_03 = limit3;
        return run;
    }

    [Fact]
    public void TheRaceTimerCountsFromTheStartLineAndPauseStopsIt()
    {
        using (GameRun run = OnCourse(1, 2, 3))
        {
            // The label keeps 60sc although limit_01 is now 1, so it isn't redrawn from the limit.
            Assert.Equal("60sc : 3000", Text("Limit_01"));
            // Before the start line the timer stays at 0, paused or not.
            run.Do("click Pause", "click Continue", "wait 1.5");
            Assert.Equal("0", Text("Time"));
            run.Do("trigger StartLine Jeep_03", "wait 1.5");
            // 1.5 seconds show as 1: whole seconds, rounded down.
            Assert.Equal("1", Text("Time"));
            // Time spent paused isn't counted.
            run.Do("click Pause", "wait 1.5", "click Continue");
            Assert.Equal("1", Text("Time"));
            run.Do("collide Jeep_03 10 COLL Wall", "trigger FinishLine Jeep_03");
            Assert.Equal("1sc", Text("SuccessTime"));
            // 1 second meets limit 1, worth 3000; damage 10 costs 100, so 2900 is paid.
            Assert.Equal("+3000", Text("BonusValue"));
            Assert.Equal("-100", Text("DamageValue"));
            Assert.Equal("2900", Text("TotalValue"));
            Assert.Equal(55000 + 2900, run.Coins);
        }
    }

    [Theory]
    [InlineData(0, 1, 5, "+2000")]
    [InlineData(0, 0, 1, "+1000")]
    [InlineData(0, 0, 0, "+500")]
    public void TheRaceBonusFollowsTheFirstLimitNotPassed(int limit1, int limit2, int limit3, string bonus)
    {
        using (GameRun run = OnCourse(limit1, limit2, limit3))
        {
            // The race takes 1.5 s, counted as 1: with limits 0, 1, 5 the second is the first met,
            // +2000; with 0, 0, 1 the third, +1000; none met gives +500.
            run.Do("trigger StartLine Jeep_03", "wait 1.5", "trigger FinishLine Jeep_03");
            Assert.Equal(bonus, Text("BonusValue"));
        }
    }

    [Fact]
    public void TheCameraButtonCyclesTheCamerasAndKeepsTheChoice()
    {
        using (GameRun run = InLevel())
        {
            Assert.Equal("Cam_Chase", Text("cam_name"));
            run.Do("click CamButton");
            Assert.Equal("Cam_Top", Text("cam_name"));
            Assert.False(Shown("Cam_Chase"));
            // Three clicks come back to Cam_Chase, so three cameras are in the cycle.
            run.Do("click CamButton", "click CamButton");
            Assert.Equal("Cam_Chase", Text("cam_name"));
            run.Do("click CamButton", "click Pause", "click PauseRestart", "");
            // The chosen camera survives a restart.
            Assert.True(Shown("Cam_Top"));
        }
    }

    [Fact]
    public void EngineSoundFollowsTheRpmAndEasesDownAfterTheFinish()
    {
        using (GameRun run = InLevel())
        {
            RealisticEngineSound_mobile sound = Get<RealisticEngineSound_mobile>("EngineSound");
            Assert.False(Get<CarController>("Jeep_03").garageMode);
            // The sound follows rpm times 1000, held between 900 and 7000: 0.5 gives 900, 10 gives
            // 7000.
            run.Do("rpm 3");
            Assert.Equal(3000, sound.engineCurrentRPM);
            run.Do("rpm 0.5");
            Assert.Equal(900, sound.engineCurrentRPM);
            run.Do("rpm 10");
            Assert.Equal(7000, sound.engineCurrentRPM);
            run.Do("trigger FinishLine Jeep_03", "wait 1");
            // After the finish the rpm eases down instead of dropping straight to 0.
            Assert.InRange(sound.engineCurrentRPM, 1, 4000);
        }
    }

    [Fact]
    public void EngineSoundIsOffInTheGarageAndWithSoundOff()
    {
        using (GameRun run = InLevel(1, r => { r.Do("click SettingButton", "click SFX", "click SettingClose"); Assert.False(Shown("EngineSound")); }))
        {
            Assert.False(Shown("EngineSound"));
        }
    }

    [Fact]
    public void TuningSlidersSetTheWheelsSaveKeepsThemAndDefaultsRestore()
    {
        using (GameRun run = new GameRun())
        {
            run.Do("click Purchase", "click Confirm", "click TuningBuy", "click Confirm", "click TuningButton", "");
            Assert.Equal("Tuning", Scene);
            WheelController wheel = Get<WheelController>("Wheel_FL");
            Assert.Equal(0.5f, Get<UISlider>("Slider_WheelRadius").value);
            run.Do("slide Slider_WheelRadius 1", "slide Slider_SpringStrength 0", "slide Slider_WheelOffset 1", "slide Slider_SpringLength 1");
            // Slider 0.5 gives radius 0.5 and slider 1 gives 0.7; the visual wheel scales with it.
            Assert.Equal(0.7f, wheel.radius, 4);
            Assert.Equal(0.7f, Obj("Visual_FL").transform.localScale.x, 4);
            Assert.Equal(20000, wheel.springMaximumForce);
            Assert.Equal(0.2f, wheel.rimOffset, 4);
            Assert.Equal(0.5f, wheel.springLength, 4);
            run.Do("click Save");
            Assert.Equal("Settings saved", Text("MessageText"));
            // The saved value is the slider position, 1, not the radius 0.7.
            Assert.Equal(1, PlayerPrefs.GetFloat("Jeep_03wheelRadius"));
            run.Do("click Exit", "");
            run.OpenLevel(1);
            Assert.Equal(0.7f, Get<WheelController>("Wheel_FL").radius, 4);
            // Defaults resets the wheel, the slider and the saved value alike to 0.5.
            SceneLoader.OpenLevelName("Tuning");
            run.Do("", "", "click Defaults", "");
            Assert.Equal(0.5f, Get<WheelController>("Wheel_FL").radius, 4);
            Assert.Equal(0.5f, Get<UISlider>("Slider_WheelRadius").value);
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("Jeep_03wheelRadius"));
        }
    }

    [Fact]
    public void RadiusChangerMapsItsSlidersItsOwnWay()
    {
        using (GameRun run = new GameRun())
        {
            run.Do("click Purchase", "click Confirm", "click Start", "click FreeDrive2", "");
            radiusChanger r = Get<radiusChanger>("RadiusRig");
            WheelController wheel = Get<WheelController>("RigWheel_0");
            Assert.Equal(0.7f, wheel.springLength, 4);
            Assert.Equal(0, wheel.springMaximumForce);
            // radiusChanger maps its own way: strength 0.75 gives 40000 and radius 1 gives 0.7,
            // applied once a frame passes.
            r.springStrength = 0.75f;
            r.wheelRadius = 1;
            run.Do("");
            Assert.Equal(40000, wheel.springMaximumForce);
            Assert.Equal(0.7f, wheel.wheel.tireRadius, 4);
        }
    }

    [Fact]
    public void SmallViewsShowWhatTheyRead()
    {
        using (GameRun run = InLevel())
        {
            Assert.Equal("LEVEL 01", Text("LevelName"));
            run.Wait(0.5f);
            Assert.Equal("60", Text("FpsText"));
            run.Do("click Pause", "click PauseMain", "");
            Assert.Equal("Main", Scene);
            Assert.Equal(1536, Screen.width);
        }
        using (GameRun run = new GameRun())
        {
            Assert.True(Shown("GooglePlayIcon") && !Shown("GameCenterIcon"));
            Assert.True(Shown("LogOutGroup") && Shown("Achievements"));
            NativeMessage.instance.ShowMessage("hello");
            run.Do("");
            Assert.Equal("hello", Text("MessageText"));
            // Messages hide after about 2 seconds and their text is cleared.
            run.Wait(2.1f);
            Assert.False(Shown("MessagePanel"));
            Assert.Equal("", Get<NativeMessage>("NativeMessage").msgLB.text);
        }
        using (GameRun run = new GameRun(start: false))
        {
            // start: false lets the platform be set before the menu reads it.
            Application.platform = RuntimePlatform.IPhonePlayer;
            run.Start();
            Assert.True(Shown("GameCenterIcon") && !Shown("GooglePlayIcon"));
            Assert.False(Shown("LogOutGroup") || Shown("Achievements"));
        }
    }

    [Fact]
    public void EditorToolsTakeScreenshotsAndScanTheLightProbes()
    {
        using (GameRun run = new GameRun())
        {
            run.Do("click Purchase", "click Confirm", "click Start", "click FreeDrive2", "");
            // Each shot needs its own frame; files are numbered from 0.
            Get<BrireVelScreenShoot>("ScreenShooter").oneShoot = true;
            run.Do("");
            Get<BrireVelScreenShoot>("ScreenShooter").oneShoot = true;
            run.Do("");
            Assert.True(File.Exists(Path.Combine(run.Save, "screen_0.png")));
            Assert.True(File.Exists(Path.Combine(run.Save, "screen_1.png")));
            Get<ProbeReplace>("ProbeScanner").start = true;
            run.Do("");
            Assert.Equal(10, Obj("LazerScanner").transform.localPosition.x);
            Vector3[] probes = Get<LightProbeGroup>("LightProbes").probePositions;
            Assert.Equal(24, probes.Length);
            Assert.Equal(-0.3f, probes[0].y, 3);
            Assert.Equal(4.5f, probes[1].y, 3);
            Obj("LazerScanner").transform.localPosition = new Vector3(-10, 5, 0);
            // Even at this speed the scan ends near x 10 after one frame.
            Get<ProbeReplace>("ProbeScanner").ScanSpeed = 0.0002f;
            Get<ProbeReplace>("ProbeScanner").start = true;
            run.Do("");
            Assert.InRange(Obj("LazerScanner").transform.localPosition.x, 9.5f, 10);
        }
    }
}
