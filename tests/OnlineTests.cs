/*
 * Drives the game's online features through a GameRun by sending it typed actions ("click X",
 * "trigger X car", "wait seconds", or an empty string). It then checks shown objects, label texts,
 * player preferences, the cloud key-value store and the run's log; the static import of GameRun is
 * what lets Shown, Text, Get and Scene be used unqualified. Each test owns its runs in using
 * blocks, and a new GameRun given save: run.Save reopens the same save folder, which is how later
 * starts are checked. Cloud tests seed keys through Cloud, call CloudAPI.SyncData directly and
 * then compare both sides. Web tests hand a WebServers port to the run as its HTTP proxy and
 * inspect servers.Posts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using VoxelBusters.NativePlugins;
using Xunit;
using static GameRun;

/// <summary>The online parts on their stand-ins: cloud, sign-in, store, ads and web reports.</summary>
public class OnlineTests
{
    /// <summary>
    /// Reads and writes here go straight to the cloud side of a sync, so a test can seed values
    /// before CloudAPI.SyncData and check afterwards what it pushed.
    /// </summary>
    static CloudServices Cloud { get { return NPBinding.CloudServices; } }

    /// <summary>
    /// Clicking CloudButton while signed out starts the sign-in; the same click while signed in
    /// opens the cloud popup instead. The assert stops a test from going on signed out.
    /// </summary>
    static void SignIn(GameRun run)
    {
        run.Do("click CloudButton");
        Assert.True(CloudGUI.instance.loginStatus);
    }

    [Fact]
    public void SignInShowsTheUserOpensThePopupAndSyncs()
    {
        using (GameRun run = new GameRun())
        {
            Assert.True(Shown("CloudOff") && !Shown("LogOut"));
            SignIn(run);
            // After sign-in the alias label shows the operating system user name.
            Assert.Equal(System.Environment.UserName, Text("UserAlias"));
            Assert.True(Shown("CloudOn") && Shown("LogOut") && Shown("CloudTutorial") && !Shown("LoginLabel"));
            Assert.True(CloudAPI.CloudValid());
            // A second click on the same button opens the popup and also hides the tutorial.
            run.Do("click CloudButton");
            Assert.True(Shown("CloudPopupBody"));
            Assert.False(Shown("CloudTutorial"));
            // While a sync runs, the Sync collider is disabled so it cannot be pressed twice. The
            // untouched starting balance of 65000 has already reached the cloud COIN key.
            run.Do("click Sync");
            Assert.Equal("Wait...", Text("CloudLastUpdate"));
            Assert.False(Get<BoxCollider>("Sync").enabled);
            Assert.Equal(65000, Cloud.GetLong("COIN"));
            // The popup closes on its own after about three seconds, and LAST_UPDATE then holds
            // today's short date.
            run.Wait(3.1f);
            Assert.False(Shown("CloudPopupBody"));
            Assert.Equal(System.DateTime.Now.ToShortDateString(), Cloud.GetString("LAST_UPDATE"));
            // Logging out also writes 0 to AUTO_LOGIN, so the next start does not sign in by
            // itself.
            run.Do("click LogOut");
            Assert.False(CloudGUI.instance.loginStatus);
            Assert.True(Shown("CloudOff") && Shown("LoginLabel"));
            Assert.Equal(0, PlayerPrefs.GetInt("AUTO_LOGIN"));
        }
    }

    [Fact]
    public void CoinsFollowTheNewerVersion()
    {
        using (GameRun run = new GameRun())
        {
            SignIn(run);
            // 65000 - 5000 = 60000. The device version is still 1, so this sync pushes 60000 and
            // VERSION 1.
            GameDB.instance._AddCoin(-5000);
            Assert.Equal(1, GameDB.instance._GetDeviceCloudVersion());
            CloudAPI.SyncData();
            Assert.Equal(60000, Cloud.GetLong("COIN"));
            Assert.Equal(1, Cloud.GetLong("VERSION"));
            // The cloud VERSION of 5 is now newer than the device's 1, so the next sync takes the
            // cloud coins. The label shows them with a thousands separator, and the device version
            // becomes 5.
            Cloud.SetLong("VERSION", 5);
            Cloud.SetLong("COIN", 12345);
            CloudAPI.SyncData();
            Assert.Equal(12345, run.Coins);
            Assert.Equal("12,345", Text("CoinLabel"));
            Assert.Equal(5, GameDB.instance._GetDeviceCloudVersion());
            // With equal versions on both sides, a further sync leaves the 12345 coins unchanged.
            CloudAPI.SyncData();
            Assert.Equal(12345, run.Coins);
        }
    }

    [Fact]
    public void LevelsMergeByMaximumAndNoAdsIsNeverCleared()
    {
        using (GameRun run = new GameRun())
        {
            GameDB.instance._SetLevel(7);
            // The device pushes level 7 to CHALLENGE_LEVEL, and a 1 in the CHX89-69 preference
            // shows up as cloud NOADS 1.
            PlayerPrefs.SetInt("CHX89-69", 1);
            CloudAPI.SyncData();
            Assert.Equal(7, Cloud.GetLong("CHALLENGE_LEVEL"));
            Assert.Equal(1, Cloud.GetLong("NOADS"));
            // Levels merge by maximum: 12 beats the device's 7. The local CHX89-69 is cleared to
            // 0, but the sync sets it back to 1 because the cloud still holds NOADS 1.
            Cloud.SetLong("CHALLENGE_LEVEL", 12);
            PlayerPrefs.SetInt("CHX89-69", 0);
            CloudAPI.SyncData();
            Assert.Equal(12, GameDB.instance._GetMaxLevel_V2());
            Assert.Equal(1, PlayerPrefs.GetInt("CHX89-69"));
        }
    }

    [Fact]
    public void CarsAndPaidMapsMergeByUnionAndRedrawTheGarage()
    {
        using (GameRun run = new GameRun())
        {
            // Both lists are names, each followed by a colon.
            Cloud.SetString("CAR_DEPOV2", "Jeep_03:Truck_01:");
            Cloud.SetString("PAID_SCENE_DEPO", "Terrain_Real_Racecourse_3:");
            CloudAPI.SyncData();
            // The device takes the cloud cars, so the garage offers Start for the shown car
            // instead of Purchase.
            Assert.Equal(new[] { "Jeep_03", "Truck_01" }, GameDB.instance._GetCarList());
            Assert.True(Shown("Start") && !Shown("Purchase"));
            Assert.True(GameDB.instance._isPurchaseScene("Terrain_Real_Racecourse_3"));
            // Pickup_01 is added locally as both a car and a scene. The cloud list is then
            // reordered, and the merge keeps the device order, appending anything new. The result
            // is Jeep_03, Truck_01, Pickup_01 for cars, and Racecourse_3 followed by Pickup_01 for
            // scenes.
            GameDB.instance._PurchaseCar("Pickup_01");
            GameDB.instance._PurchaseScene("Pickup_01");
            Cloud.SetString("CAR_DEPOV2", "Truck_01:Jeep_03:");
            CloudAPI.SyncData();
            Assert.Equal("Jeep_03:Truck_01:Pickup_01:", Cloud.GetString("CAR_DEPOV2"));
            Assert.Equal("Terrain_Real_Racecourse_3:Pickup_01:", Cloud.GetString("PAID_SCENE_DEPO"));
            run.Do("click Next");
            Assert.False(Shown("TuningLock"));
        }
        // A fresh run starts with an empty cloud, so its sync writes only what this device owns:
        // the car bought through Purchase and Confirm, and map 2.
        using (GameRun run = new GameRun())
        {
            run.Do("click Purchase", "click Confirm");
            GameDB.instance._PurchaseScene("Terrain_Real_Racecourse_2");
            CloudAPI.SyncData();
            Assert.Equal("Jeep_03:", Cloud.GetString("CAR_DEPOV2"));
            Assert.Equal("Terrain_Real_Racecourse_2:", Cloud.GetString("PAID_SCENE_DEPO"));
        }
    }

    [Fact]
    public void RestoreSyncsWhenSignedInAndSignsInOtherwise()
    {
        using (GameRun run = new GameRun())
        {
            // While signed out, Restore signs in instead of syncing.
            run.Do("click ShopButton", "click Restore");
            Assert.True(CloudGUI.instance.loginStatus);
            // Once signed in, Restore syncs. It shows RestoreWait, disables its own collider and
            // copies cloud NOADS into CHX89-69, and the shop page closes after about three
            // seconds.
            Cloud.SetLong("NOADS", 1);
            run.Do("click Restore");
            Assert.True(Shown("RestoreWait"));
            Assert.False(Get<BoxCollider>("Restore").enabled);
            Assert.Equal(1, PlayerPrefs.GetInt("CHX89-69"));
            run.Wait(3.1f);
            Assert.False(Shown("ShopPage"));
            // A later start on the same save comes up signed in, because AUTO_LOGIN was left set.
            using (new GameRun(save: run.Save))
            {
                Assert.True(CloudGUI.instance.loginStatus);
                Assert.True(Shown("CloudOn"));
            }
        }
    }

    [Fact]
    public void ASecondSaveOnTheSameCloudStoreRestoresTheFirstOnesCarAndLevel()
    {
        // CLOUD_STORE points both runs at one file, so run b sees the cloud that run a synced. It
        // is cleared in finally so that other tests keep their own cloud.
        string store = System.IO.Path.GetTempFileName();
        System.Environment.SetEnvironmentVariable("CLOUD_STORE", store);
        try
        {
            using (GameRun a = new GameRun())
            {
                a.OpenLevel(1);
                // Finishing level 1 with Jeep_03 opens level 2, which is the 2 that run b later
                // restores.
                a.Do("trigger StartLine Jeep_03", "trigger FinishLine Jeep_03", "click SuccessMain", "");
                SignIn(a);
                a.Do("click CloudButton", "click Sync");
            }
            using (GameRun b = new GameRun())
            {
                Assert.Empty(GameDB.instance._GetCarList());
                // The first Restore signs in and the second one syncs.
                b.Do("click ShopButton", "click Restore", "click Restore");
                Assert.Equal(new[] { "Jeep_03" }, GameDB.instance._GetCarList());
                Assert.Equal(2, GameDB.instance._GetMaxLevel_V2());
            }
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("CLOUD_STORE", null);
            System.IO.File.Delete(store);
        }
    }

    [Fact]
    public void SignInErrorsShowAsMessages()
    {
        using (GameRun run = new GameRun())
        {
            // The next sign-in fails with this text, which then appears after "Login Error" on a
            // new line. The CloudWait indicator does not stay on.
            LocalUser.failWith = "no network";
            run.Do("click CloudButton");
            Assert.False(CloudGUI.instance.loginStatus);
            Assert.Equal("Login Error \nno network", Text("MessageText"));
            Assert.True(Shown("CloudOff") && !Shown("CloudWait"));
        }
    }

    [Fact]
    public void SignInThenOpensTheLeaderboardsOrTheAchievements()
    {
        using (GameRun run = new GameRun())
        {
            // Opening the panel and choosing Board_02 logs that board's id with the WEEK scope.
            // After LogOut, Achievements still reaches ShowAchievementsUI and leaves the panel
            // closed.
            run.Do("click LeaderboardButton");
            Assert.True(Shown("LeaderboardPanel"));
            run.Do("click Board_02");
            Assert.True(run.Logged("ShowLeaderboardUI LD_Forest_Map_02 WEEK"));
            run.Do("click LeaderboardClose", "click LogOut", "click Achievements");
            Assert.True(run.Logged("ShowAchievementsUI"));
            Assert.False(Shown("LeaderboardPanel"));
        }
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, true, true)]
    [InlineData(RuntimePlatform.Android, false, false)]
    [InlineData(RuntimePlatform.IPhonePlayer, true, false)]
    public void AchievementsAreReportedOnlyOnAndroidWhenSignedIn(RuntimePlatform platform, bool signedIn, bool reported)
    {
        using (GameRun run = new GameRun())
        {
            // The platform is set before sign-in. Progress is logged only for Android while signed
            // in; the iPhone run and the signed-out run log nothing.
            Application.platform = platform;
            if (signedIn) SignIn(run);
            // Buying Racecourse_4 makes RealMap_04 selectable. Finishing it reports ForestMap04 at
            // 100, while finishing challenge level 1 reports CHALLENGE 1.
            GameDB.instance._PurchaseScene("Terrain_Real_Racecourse_4");
            run.OpenLevel(1);
            run.Do("trigger FinishLine Jeep_03");
            Assert.Equal(reported, run.Logged("ReportProgress CHALLENGE 1"));
            run.Do("click SuccessMain", "", "click Start", "click RealMaps", "click RealMap_04");
            Assert.Equal(reported, run.Logged("ReportProgress ForestMap04 100"));
        }
    }

    [Fact]
    public void TheRaceScoreIsSentAfterASignIn()
    {
        using (GameRun run = new GameRun())
        {
            GameDB.instance._PurchaseScene("Terrain_Real_Racecourse_2");
            // Buys the car, opens paid map 2 and finishes a race after a 1.5 second wait.
            // SendScore then logs a score of 10 for LD_Forest_Map_02, turns the button gray and
            // sets its label to OK.
            run.Do("click Purchase", "click Confirm", "click Start", "click RealMaps", "click RealMap_02", "");
            run.Do("trigger StartLine Jeep_03", "wait 1.5", "trigger FinishLine Jeep_03", "click SendScore");
            Assert.True(run.Logged("ReportScore LD_Forest_Map_02 10"));
            Assert.Equal("OK", Text("SendScoreText"));
            Assert.Equal(Color.gray, Get<UISprite>("SendScore").color);
            // With the user signed out and sign-in set to fail, the next SendScore ends with the
            // label ERROR.
            LocalUser.failWith = "cancelled";
            NPBinding.GameServices.LocalUser.SignOut((ok, error) => { });
            run.Do("click SendScore");
            Assert.Equal("ERROR", Text("SendScoreText"));
        }
    }

    static WebServers Servers() { return new WebServers(0); }

    [Fact]
    public void ANewerServerVersionShowsTheUpdateImages()
    {
        using (WebServers servers = Servers())
        using (GameRun run = new GameRun(start: false, proxy: "http://127.0.0.1:" + servers.Port))
        {
            // Version 1.0 is older than the one the server reports, while version 2 shows nothing
            // in the next test. So the large 600 by 400 panel and the 300-wide mini panel both
            // appear, and Feedback stays hidden.
            Application.version = "1.0";
            run.Start();
            run.Do("wait 1");
            Assert.True(Shown("UpdatePanel"));
            Assert.Equal(600, Get<UITexture>("UpdateImage").width);
            Assert.Equal(400, Get<UITexture>("UpdateImage").height);
            Assert.True(Shown("MiniUpdatePanel") && !Shown("Feedback"));
            Assert.Equal(300, Get<UITexture>("MiniUpdateImage").width);
            // UpdateGo hides the panel and opens the store page.
            run.Do("click UpdateGo");
            Assert.False(Shown("UpdatePanel"));
            Assert.True(run.Logged("OpenURL market://details?id=com.brirevel.offroad"));
            // On the same save, starts 2 and 3 show no panel, and start 4 shows it again.
            for (int start = 2; start <= 4; start++)
                using (GameRun again = new GameRun(save: run.Save, proxy: "http://127.0.0.1:" + servers.Port))
                {
                    again.Do("wait 1");
                    Assert.Equal(start == 4, Shown("UpdatePanel"));
                }
        }
    }

    [Fact]
    public void TheSameVersionOrNoServerShowsNoUpdate()
    {
        using (WebServers servers = Servers())
        using (GameRun run = new GameRun(start: false, proxy: "http://127.0.0.1:" + servers.Port))
        {
            // A matching version, a run with no proxy, and an iPhone run each get checked in turn.
            // The iPhone run gets the large panel but never the mini panel.
            Application.version = "2";
            run.Start();
            run.Do("wait 1");
            Assert.False(Shown("UpdatePanel") || Shown("MiniUpdatePanel"));
        }
        using (GameRun run = new GameRun())
        {
            run.Do("wait 1");
            Assert.False(Shown("UpdatePanel") || Shown("MiniUpdatePanel"));
        }
        using (WebServers servers = Servers())
        using (GameRun run = new GameRun(start: false, proxy: "http://127.0.0.1:" + servers.Port))
        {
            Application.platform = RuntimePlatform.IPhonePlayer;
            run.Start();
            run.Do("wait 1");
            Assert.True(Shown("UpdatePanel"));
            Assert.False(Shown("MiniUpdatePanel"));
        }
    }

    [Fact]
    public void FirstStartLooksUpTheCountryAndReportsTheInstallOnce()
    {
        using (WebServers servers = Servers())
        {
            using (GameRun run = new GameRun(proxy: "http://127.0.0.1:" + servers.Port))
            {
                run.Do("wait 1");
                // The first start stores the looked-up country name in LCT and its code in CCODE,
                // and posts exactly one install count tagged ANDROID.
                Assert.Equal("Turkey", PlayerPrefs.GetString("LCT"));
                Assert.Equal("TR", PlayerPrefs.GetString("CCODE"));
                Assert.Single(servers.Posts, p => p.Contains("insert_count.aspx") && p.Contains("MPLATFORM=ANDROID"));
                // A second start on the same save adds no further install post.
                using (GameRun again = new GameRun(save: run.Save, proxy: "http://127.0.0.1:" + servers.Port))
                {
                    again.Do("wait 1");
                    Assert.Single(servers.Posts, p => p.Contains("insert_count.aspx"));
                }
            }
        }
    }

    [Fact]
    public void APaidPurchaseAddsTheTitlesCoinsAndReportsTheSale()
    {
        using (WebServers servers = Servers())
        using (GameRun run = new GameRun(proxy: "http://127.0.0.1:" + servers.Port))
        {
            Assert.True(run.Logged("IAP OnInitialized"));
            // When the last argument is false, nothing is applied: coins stay at 65000 and the
            // product preference stays 0.
            UnityPurchasing.DeliverPurchase("coin_promo_500", "500 Coins", 0.99m, false);
            Assert.Equal(65000, run.Coins);
            Assert.Equal(0, PlayerPrefs.GetInt("coin_promo_500"));
            // The coins come from the product title, not from the id: 65000 + 1500 = 66500. The
            // product preference becomes 1, and about a second later one sale post carries the
            // code and price.
            UnityPurchasing.DeliverPurchase("coin_promo_500", "1,500 Coins", 0.99m, true);
            Assert.Equal(66500, run.Coins);
            Assert.Equal(1, PlayerPrefs.GetInt("coin_promo_500"));
            run.Do("wait 1");
            Assert.Single(servers.Posts, p => p.Contains("insert_sales.aspx") && p.Contains("PRODUCT_CODE=coin_promo_500") && p.Contains("PRICE=0.99"));
        }
    }

    [Fact]
    public void InterstitialsShowEveryOtherLevelEndButNotAfterTheVideoReward()
    {
        using (GameRun run = new GameRun())
        {
            run.OpenLevel(1);
            // Leaving level 1 shows no interstitial. Leaving level 2 shows the first one.
            run.Do("trigger FinishLine Jeep_03", "click Next", "", "trigger FinishLine Jeep_03");
            Assert.False(run.Logged("InterstitialAd.Show"));
            run.Do("click Next", "");
            Assert.Single(run.Log, l => l.StartsWith("InterstitialAd.Show"));
            run.Do("trigger FinishLine Jeep_03");
            // The third level end offers VideoAd; watching it adds 500 coins, and the total label
            // reads 1000.
            Assert.True(Shown("VideoAd"));
            int coins = run.Coins;
            run.Do("click VideoAd");
            Assert.Equal(coins + 500, run.Coins);
            Assert.Equal("1000", Text("TotalValue"));
            Assert.True(run.Logged("Advertisement.Show defaultPlc"));
            // Levels 4 and 5 follow, ending in scene T1_05, and the log still holds only one
            // interstitial after the video reward.
            run.Do("click Next", "", "trigger FinishLine Jeep_03", "click Next", "");
            Assert.Equal("T1_05", Scene);
            Assert.Single(run.Log, l => l.StartsWith("InterstitialAd.Show"));
        }
    }

    [Fact]
    public void NoAdsStopsTheInterstitials()
    {
        using (GameRun run = new GameRun(start: false))
        {
            // The no-ads preference is set before Start so the game reads it at startup; three
            // level ends then log no interstitial.
            PlayerPrefs.SetInt("CHX89-69", 1);
            run.Start();
            run.OpenLevel(1);
            for (int i = 0; i < 3; i++) run.Do("trigger FinishLine Jeep_03", "click Next", "");
            Assert.False(run.Logged("InterstitialAd.Show"));
        }
    }

    [Fact]
    public void ThePromoButtonShowsThePromoAd()
    {
        using (GameRun run = new GameRun())
        {
            // The promo button plays the defaultPlc advertisement and shows "True" in the message
            // text.
            run.Do("click PromoButton");
            Assert.Equal("True", Text("MessageText"));
            Assert.True(run.Logged("Advertisement.Show defaultPlc"));
        }
    }
}
