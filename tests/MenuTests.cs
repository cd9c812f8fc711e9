/*
 * Drives the menus of scene Main through GameRun sessions and checks what the player sees and what
 * is stored. Each test opens a session in a using block and sends scripted steps such as clicks,
 * key presses and waits through Do. It then reads labels, visibility and components by object name
 * through the statically imported helpers. Many tests first buy the first car for 10,000 of the
 * starting 65,000 coins, since Start stays hidden until the shown car is owned. A second session
 * built from run.Save starts the game again on the same saved data, which is how persistence is
 * checked.
 */
using NWH.WheelController3D;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>The menus of scene Main.</summary>
public class MenuTests
{
    /// <summary>
    /// Reads a car's body colour from the _Color property of the carBody material, on the palette
    /// component of the object named car; the colour test compares it with a palette entry cast to
    /// Color.
    /// </summary>
    static Color CarColor(string car) { return Get<CarColorPalet>(car).carBody.GetColor("_Color"); }

    [Fact]
    public void CoinLabelFollowsEveryChangeOfTheBalance()
    {
        using (GameRun run = new GameRun())
        {
            // A fresh save starts with 65,000 coins, shown with a thousands separator.
            Assert.Equal("65,000", Text("CoinLabel"));
            // Buying the first car costs 10,000: 65,000 - 10,000 = 55,000.
            run.Do("click Purchase", "click Confirm");
            Assert.Equal("55,000", Text("CoinLabel"));
            // Coins added straight through the database must reach the label too: 55,000 + 1,234 =
            // 56,234.
            GameDB.instance._AddCoin(1234);
            Assert.Equal("56,234", Text("CoinLabel"));
            // The label is switched off and on, and the menu is left for a level; the last check
            // reads the balance from the run, 56,234 + 1 = 56,235.
            GameObject label = Obj("CoinLabel");
            label.SetActive(false);
            label.SetActive(true);
            // The trailing empty step lets the level load finish, as the scene checks in the
            // loading test show.
            run.Do("click Start", "click Challenge", "click Level_01", "");
            GameDB.instance._AddCoin(1);
            Assert.Equal(56235, run.Coins);
        }
    }

    [Fact]
    public void GarageWalksTheCarsAndKeepsTheChoice()
    {
        using (GameRun run = new GameRun())
        {
            // The garage opens on Jeep_03 with no Back button and shows its bonus and price; Start
            // is hidden because the car is not yet owned.
            Assert.False(Shown("Back"));
            Assert.True(Shown("Jeep_03"));
            Assert.Equal("+500", Text("LevelBonus"));
            Assert.Equal("10,000", Text("PurchasePrice"));
            Assert.False(Shown("Start"));
            // Next moves to Pickup_01, whose bonus and price replace the first car's.
            run.Do("click Next");
            Assert.Equal("Pickup_01", SceneLoader.active_car);
            Assert.Equal("+800", Text("LevelBonus"));
            Assert.Equal("30,000", Text("PurchasePrice"));
            Assert.True(Shown("Back") && Shown("Next"));
            // The second Next reaches Truck_01, the last of the three cars, so Next is hidden.
            run.Do("click Next");
            Assert.False(Shown("Next"));
            // The last car stays on show when next is asked for again.
            Get<Garage>("Garage").clickNext();
            Assert.True(Shown("Truck_01"));
            // DEFCAR stores the index of the shown car, here 2 for the third car, so the next
            // start reopens on it.
            Assert.Equal(2, PlayerPrefs.GetInt("DEFCAR"));
            using (new GameRun(save: run.Save))
            {
                Assert.True(Shown("Truck_01"));
                Assert.False(Shown("Jeep_03"));
                // Three Backs from index 2 stop at index 0, where Back is hidden and DEFCAR is
                // stored as 0.
                Get<Garage>("Garage").clickBack();
                Get<Garage>("Garage").clickBack();
                Get<Garage>("Garage").clickBack();
                Assert.True(Shown("Jeep_03"));
                Assert.False(Shown("Back"));
                Assert.Equal(0, PlayerPrefs.GetInt("DEFCAR"));
            }
        }
    }

    [Fact]
    public void BuyingACarTakesThePriceAndCancelChangesNothing()
    {
        using (GameRun run = new GameRun())
        {
            // Purchase only opens the confirmation dialog with the price; Cancel must close it
            // without spending coins or marking the car as owned.
            run.Do("click Purchase");
            Assert.Equal("10,000", Text("DialogPrice"));
            run.Do("click Cancel");
            Assert.False(Shown("DialogWindow"));
            Assert.Equal(65000, run.Coins);
            Assert.False(GameDB.instance._isPurchaseCar("Jeep_03"));
            // Confirming takes 10,000 from 65,000, records Jeep_03 as bought and swaps Purchase
            // for Start.
            run.Do("click Purchase", "click Confirm");
            Assert.Equal(55000, run.Coins);
            Assert.True(GameDB.instance._isPurchaseCar("Jeep_03"));
            Assert.True(Shown("Start"));
            Assert.False(Shown("Purchase"));
        }
    }

    [Fact]
    public void TooFewCoinsBlinkTheShopButtonForTwoSeconds()
    {
        using (GameRun run = new GameRun())
        {
            // Truck_01 costs more than 65,000, so Purchase opens no dialog and instead enables the
            // alpha tween on ShopButton.
            run.Do("click Next", "click Next", "click Purchase");
            Assert.False(Shown("DialogWindow"));
            Assert.True(Get<TweenAlpha>("ShopButton").enabled);
            // Just over two seconds later the tween is off, the sprite alpha is back at 1 and the
            // balance is unchanged.
            run.Wait(2.1f);
            Assert.False(Get<TweenAlpha>("ShopButton").enabled);
            Assert.Equal(1, Get<UISprite>("ShopButton").alpha);
            Assert.Equal(65000, run.Coins);
        }
    }

    [Fact]
    public void ColourButtonsRecolourTheCarKeptPerCarAndRestoredInLevels()
    {
        using (GameRun run = new GameRun())
        {
            // Color_2 paints Jeep_03 with entry 2 of the first car's palette.
            run.Do("click Color_2");
            Assert.Equal((Color)Cars.All[0].palette[2], CarColor("Jeep_03"));
            // Color_1 chosen on Pickup_01 is stored under Pickup_01_Color and leaves the Jeep's
            // colour as it was, so each car keeps its own choice.
            run.Do("click Next", "click Color_1", "click Back");
            Assert.Equal((Color)Cars.All[0].palette[2], CarColor("Jeep_03"));
            Assert.Equal(1, PlayerPrefs.GetInt("Pickup_01_Color"));
            // Opening level 1 keeps palette entry 2 on the Jeep, so the stored colour also applies
            // in levels.
            run.OpenLevel(1);
            Assert.Equal((Color)Cars.All[0].palette[2], CarColor("Jeep_03"));
        }
    }

    [Fact]
    public void MenuPagesOpenAndCloseAndTheModesOpenTheirScenes()
    {
        using (GameRun run = new GameRun())
        {
            // Start fades Page_01 to alpha 0 rather than hiding it; Back2 brings it back to 1 and
            // hides Page_02.
            run.Do("click Purchase", "click Confirm", "click Start");
            Assert.Equal(0, Get<UIPanel>("Page_01").alpha);
            run.Do("click Back2");
            Assert.Equal(1, Get<UIPanel>("Page_01").alpha);
            Assert.False(Shown("Page_02"));
            // Each mode button opens its page (Missions to Page_04, RealMaps to Page_05, Challenge
            // to Page_03), and each numbered Back returns to the mode page.
            run.Do("click ShopButton");
            Assert.True(Shown("ShopPage"));
            run.Do("click ShopClose", "click Start", "click Missions");
            Assert.True(Shown("Page_04"));
            run.Do("click Back4", "click RealMaps");
            Assert.True(Shown("Page_05"));
            run.Do("click Back5", "click Challenge");
            Assert.True(Shown("Page_03"));
            // FreeDrive shows an advertisement first; the switch to FreeDrive_1, outside mission
            // mode, happens only on the next step.
            run.Do("click Back3", "click FreeDrive");
            Assert.True(run.Logged("Advertisement.Show"));
            run.Do("");
            Assert.Equal("FreeDrive_1", Scene);
            Assert.False(GameDB.MissionMode);
        }
    }

    [Fact]
    public void NoAdsSkipsTheFreeDriveAdAndHidesTheVideoBanner()
    {
        // The session is built unstarted so that the CHX89-69 flag is stored before Start reads
        // the save.
        using (GameRun run = new GameRun(start: false))
        {
            PlayerPrefs.SetInt("CHX89-69", 1);
            run.Start();
            Assert.False(Shown("VideoAdBanner"));
            // With that flag set, the video banner stays hidden and FreeDrive2 opens FreeDrive_2
            // without any advertisement being logged.
            run.Do("click Purchase", "click Confirm", "click Start", "click FreeDrive2", "");
            Assert.Equal("FreeDrive_2", Scene);
            Assert.False(run.Logged("Advertisement.Show"));
        }
    }

    [Theory]
    [InlineData("LandSpace_02", "LandSpace_02")]
    [InlineData("Bonus_02", "BonusLevel_02")]
    public void MissionsAndBonusLevelsOpenInMissionMode(string button, string scene)
    {
        using (GameRun run = new GameRun())
        {
            // Both a mission button and a bonus button open their scene with GameDB.MissionMode
            // set; a bonus scene name differs from its button name, as the second case shows.
            run.Do("click Purchase", "click Confirm", "click Start", "click Missions", "click " + button, "");
            Assert.Equal(scene, Scene);
            Assert.True(GameDB.MissionMode);
        }
    }

    [Fact]
    public void SceneLoadingShowsTheLoaderAndSwitchesTheMusic()
    {
        using (GameRun run = new GameRun())
        {
            // Music plays from the AudioSource on the DATABASE object, and the test keeps using
            // this same source across the scene switches.
            AudioSource music = Get<AudioSource>("DATABASE");
            Assert.True(music.isPlaying);
            Assert.Equal("MenuMusic", music.clip.name);
            // Right after a level click the loader shows while the scene is still Main; the empty
            // step completes the load of T1_01 and switches the clip to GamePlayMusic.
            run.Do("click Purchase", "click Confirm", "click Start", "click Challenge", "click Level_01");
            Assert.True(Shown("Loader"));
            Assert.Equal("Main", Scene);
            run.Do("");
            Assert.Equal("T1_01", Scene);
            Assert.Equal("GamePlayMusic", music.clip.name);
            Assert.True(music.isPlaying);
            Get<GUILevelManager>("Manager").Click_Restart();
            run.Do("", "");
            Assert.Equal("T1_01", Scene);
            // With the level number set to 99, NextLevel opens T1_100, and calling it again
            // returns to Main with the menu music.
            SceneLoader._levelNo = 99;
            SceneLoader.NextLevel();
            run.Do("", "");
            Assert.Equal("T1_100", Scene);
            SceneLoader.NextLevel();
            run.Do("", "");
            Assert.Equal("Main", Scene);
            Assert.Equal("MenuMusic", music.clip.name);
            SceneLoader.OpenLevelName("Tuning");
            run.Do("", "");
            Assert.Equal("Tuning", Scene);
        }
    }

    [Fact]
    public void LevelButtonsAboveTheHighestOpenLevelAreLocked()
    {
        using (GameRun run = new GameRun())
        {
            // With 3 as the highest open level, the counter reads 100/3, level 3 shows its number
            // and play icon, and level 4 shows a lock.
            GameDB.instance._SetLevel(3);
            run.Do("click Purchase", "click Confirm", "click Start", "click Challenge");
            Assert.Equal("100/3", Text("ChallengeCount"));
            Assert.Equal("03", Text("Level_03_No"));
            Assert.True(Shown("Level_03_Play"));
            Assert.True(Shown("Level_04_Lock"));
            Assert.False(Shown("Level_04_Play"));
            // Clicking the locked level 4 leaves the scene at Main, while level 3 loads T1_03.
            run.Do("click Level_04", "");
            Assert.Equal("Main", Scene);
            run.Do("click Level_03", "");
            Assert.Equal("T1_03", Scene);
        }
    }

    [Fact]
    public void SettingsAreKeptInTheDatabaseAndDriveTheMusic()
    {
        using (GameRun run = new GameRun())
        {
            // The settings window opens with Style_02 marked as the current control style.
            run.Do("click SettingButton");
            Assert.True(Shown("Style_02_Border"));
            // Style_03 stores 1 in CONTROL while the database reports control type 2, and Style_01
            // stores 2, so the stored number is not the button number.
            run.Do("click Style_03");
            Assert.Equal(1, PlayerPrefs.GetInt("CONTROL"));
            Assert.Equal(2, GameDB.instance._GetControlType());
            Assert.True(Shown("Style_03_Border") && !Shown("Style_02_Border"));
            run.Do("click Style_01");
            Assert.Equal(2, PlayerPrefs.GetInt("CONTROL"));
            // Music stops the DATABASE source and hides its border; SFX clears GameDB.SFX_EN; Low
            // sets quality level 1.
            run.Do("click Music");
            Assert.False(Get<AudioSource>("DATABASE").isPlaying);
            Assert.False(Shown("Music_Border"));
            run.Do("click SFX", "click Low");
            Assert.False(GameDB.SFX_EN);
            Assert.Equal(1, QualitySettings.GetQualityLevel());
            Assert.True(Shown("Low_Border"));
            run.Do("click SettingClose");
            Assert.False(Shown("SettingWindow"));
            // On the same save the music stays off, Style_01 stays marked and SFX stays off, and
            // one Music click starts playback again.
            using (new GameRun(save: run.Save))
            {
                Assert.False(GameDB.instance._GetMusic());
                Assert.False(Get<AudioSource>("DATABASE").isPlaying);
                run.Do("click SettingButton");
                Assert.True(Shown("Style_01_Border") && !Shown("SFX_Border"));
                run.Do("click Music");
                Assert.True(Get<AudioSource>("DATABASE").isPlaying);
            }
        }
    }

    [Fact]
    public void PaidMapsAreBoughtWithCoinsOrRefused()
    {
        using (GameRun run = new GameRun())
        {
            // RealMap_02 starts locked at 20,000, and clicking it while locked stays in Main.
            run.Do("click Purchase", "click Confirm", "click Start", "click RealMaps");
            Assert.True(Shown("RealMap_02_Lock"));
            Assert.Equal("20,000", Text("RealMap_02_Price"));
            run.Do("click RealMap_02", "");
            Assert.Equal("Main", Scene);
            // Buying it after the car leaves 55,000 - 20,000 = 35,000 and records
            // Terrain_Real_Racecourse_2 as bought.
            run.Do("click RealMap_02_Buy", "click Confirm");
            Assert.Equal(35000, run.Coins);
            Assert.True(GameDB.instance._isPurchaseScene("Terrain_Real_Racecourse_2"));
            Assert.True(Shown("RealMap_02_Open"));
            // RealMap_04 costs more than the 35,000 left, so a Not enough coins message shows
            // instead of a dialog and is gone after about two seconds.
            run.Do("click RealMap_04_Buy");
            Assert.Equal("Not enough coins", Text("MessageText"));
            Assert.False(Shown("DialogWindow"));
            run.Wait(2.1f);
            Assert.False(Shown("MessagePanel"));
            run.Do("click RealMap_02", "");
            Assert.Equal("Terrain_Real_Racecourse_2", Scene);
        }
    }

    [Fact]
    public void TuningIsBoughtForAnOwnedCarAndTheLockFollowsTheCar()
    {
        using (GameRun run = new GameRun())
        {
            // While the shown car is not owned, TuningBuy blinks the Purchase button instead of
            // opening a dialog.
            run.Do("click TuningBuy");
            Assert.True(Get<TweenAlpha>("Purchase").enabled);
            Assert.False(Shown("DialogWindow"));
            // Once the car is owned, tuning costs 25,000 (55,000 - 25,000 = 30,000) and unlocks
            // TuningButton.
            run.Do("click Purchase", "click Confirm", "click TuningBuy");
            Assert.Equal("25,000", Text("DialogPrice"));
            run.Do("click Confirm");
            Assert.Equal(30000, run.Coins);
            Assert.False(Shown("TuningLock"));
            Assert.True(Get<BoxCollider>("TuningButton").enabled);
            // The lock follows the car: the unowned Pickup_01 shows TuningLock with the button's
            // collider off, and after Back the button opens the Tuning scene.
            run.Do("click Next");
            Assert.True(Shown("TuningLock"));
            Assert.False(Get<BoxCollider>("TuningButton").enabled);
            run.Do("click Back", "click TuningButton", "");
            Assert.Equal("Tuning", Scene);
        }
    }

    [Fact]
    public void TuningWithTooFewCoinsBlinksTheShop()
    {
        using (GameRun run = new GameRun())
        {
            run.Do("click Purchase", "click Confirm");
            // 24,999 is one coin below the 25,000 price, so TuningBuy blinks the shop instead of
            // opening the dialog.
            GameDB.instance._SetCoin(24999);
            run.Do("click TuningBuy");
            Assert.False(Shown("DialogWindow"));
            Assert.True(Get<TweenAlpha>("ShopButton").enabled);
        }
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, "market://details?id=com.brirevel.offroad")]
    [InlineData(RuntimePlatform.IPhonePlayer, "https://itunes.apple.com/app/idYOUR_APP_ID")]
    [InlineData(RuntimePlatform.LinuxEditor, null)]
    public void RateUsOpensTheStoreOfThePlatform(RuntimePlatform platform, string url)
    {
        using (GameRun run = new GameRun())
        {
            // The platform is changed after start, before the click; for LinuxEditor no OpenURL is
            // logged at all.
            Application.platform = platform;
            run.Do("click RateUs");
            Assert.Equal(url != null, run.Logged("OpenURL"));
            if (url != null) Assert.True(run.Logged("OpenURL " + url));
        }
    }

    [Fact]
    public void RateUsPopupShowsOnItsCountsAndTheCoinRewardIsOnce()
    {
        using (GameRun first = new GameRun())
        {
            Assert.False(Shown("RateUsPanel"));
            // Starts two and three on the same save show no panel; it first appears on the fourth
            // start and again on the fifth.
            for (int start = 2; start <= 3; start++)
                using (new GameRun(save: first.Save)) Assert.False(Shown("RateUsPanel"));
            using (new GameRun(save: first.Save)) Assert.True(Shown("RateUsPanel"));
            using (GameRun run = new GameRun(save: first.Save))
            {
                Assert.True(Shown("RateUsPanel"));
                // On the fifth start OC reads 4 and RateGo opens the store link.
                run.Do("click RateGo");
                Assert.Equal(4, PlayerPrefs.GetInt("OC"));
                Assert.True(run.Logged("OpenURL market://"));
                // The reward adds 10,000 to the untouched 65,000, making 75,000, and its button
                // hides.
                run.Do("click RateAddCoin");
                Assert.Equal(75000, run.Coins);
                Assert.False(Shown("RateAddCoin"));
            }
            // On the sixth start the panel stays hidden, RateStatic replaces the reward button and
            // OC reads 5.
            using (new GameRun(save: first.Save))
            {
                Assert.False(Shown("RateUsPanel"));
                Assert.False(Shown("RateAddCoin"));
                Assert.True(Shown("RateStatic"));
                Assert.Equal(5, PlayerPrefs.GetInt("OC"));
            }
        }
    }

    [Fact]
    public void SaleOffPopupShowsOnItsStartsUnlessTheProductIsOwned()
    {
        using (GameRun run = new GameRun())
        {
            Assert.False(Shown("SaleOffPanel"));
            // The panel stays hidden on the first two starts and first shows on the third.
            using (new GameRun(save: run.Save)) Assert.False(Shown("SaleOffPanel"));
            using (new GameRun(save: run.Save))
            {
                Assert.True(Shown("SaleOffPanel"));
                run.Do("click SaleOffClose");
                Assert.False(Shown("SaleOffPanel"));
                // With POP set and coin_promo_500 marked as owned, the panel stays hidden on the
                // next start.
                PlayerPrefs.SetInt("POP", 7);
                PlayerPrefs.SetInt("coin_promo_500", 1);
            }
            using (new GameRun(save: run.Save)) Assert.False(Shown("SaleOffPanel"));
        }
    }

    [Fact]
    public void TheBackKeyOpensTheExitPromptOnAndroid()
    {
        using (GameRun run = new GameRun())
        {
            // On the first page escape opens the exit prompt; once Page_02 is open it does not.
            run.Do("key escape");
            Assert.True(Shown("ExitPopup"));
            run.Do("click ExitNo", "click Purchase", "click Confirm", "click Start", "key escape");
            Assert.False(Shown("ExitPopup"));
            // Back on the first page, ExitButton followed by ExitYes requests quitting.
            run.Do("click Back2", "click ExitButton", "click ExitYes");
            Assert.True(Application.quitRequested);
        }
    }

    [Fact]
    public void ElsewhereTheExitPromptIsOff()
    {
        using (GameRun run = new GameRun(start: false))
        {
            // The platform is set before Start so that the menu starts as on iPhone; there
            // ExitButton is hidden and escape opens no prompt.
            Application.platform = RuntimePlatform.IPhonePlayer;
            run.Start();
            Assert.False(Shown("ExitButton"));
            run.Do("key escape");
            Assert.False(Shown("ExitPopup"));
        }
    }

    [Fact]
    public void TimedButtonCountsDownThenPlaysAndKeepsItsEndAcrossQuit()
    {
        using (GameRun run = new GameRun())
        {
            run.Do("click Purchase", "click Confirm", "click Start", "click Missions");
            // Bonus_03 counts down about 30 seconds; the pattern allows 29 or 30 in case a second
            // passes, and clicking before the end stays in Main.
            Assert.Matches(@"^\[0:00:(29|30)\]$", Text("Bonus_03_Timer"));
            run.Do("click Bonus_03", "");
            Assert.Equal("Main", Scene);
            // The end time kept in BONUS_03 must survive a quit and a new start, so the countdown
            // does not begin again.
            Application.Quit();
            string end = PlayerPrefs.GetString("BONUS_03");
            using (GameRun again = new GameRun(save: run.Save))
            {
                again.Do("click Start", "click Missions");
                Assert.Equal(end, PlayerPrefs.GetString("BONUS_03"));
                // The end is stored as DateTime.ToBinary text; after it is set one second ahead
                // and OnApplicationPause(false) is sent, the timer reads [PLAY] 1.2 seconds later.
                PlayerPrefs.SetString("BONUS_03", System.DateTime.Now.AddSeconds(1).ToBinary().ToString());
                Obj("Bonus_03").SendMessage("OnApplicationPause", false);
                again.Do("wait 1.2");
                Assert.Equal("[PLAY]", Text("Bonus_03_Timer"));
                // After the reset step the click stays in Main; with the end set to now and one
                // more step, the click opens BonusLevel_03.
                again.Do("inspect Bonus_03 reset true", "click Bonus_03", "");
                Assert.Equal("Main", Scene);
                PlayerPrefs.SetString("BONUS_03", System.DateTime.Now.ToBinary().ToString());
                Obj("Bonus_03").SendMessage("OnApplicationPause", false);
                again.Do("", "click Bonus_03", "");
                Assert.Equal("BonusLevel_03", Scene);
            }
        }
    }
}
