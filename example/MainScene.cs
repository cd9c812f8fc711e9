/*
 * Builds the menu scene in one pass. A Garage object comes first, then a GUI root with five pages
 * and a shop page, of which only the first starts visible. Each car in Cars.All is built in garage
 * mode and kept hidden. Buttons are wired by method name to the garage or to the script they
 * belong to. Helper builders then add cloud login and leaderboards, settings, the purchase,
 * rating, sale, update and exit popups, and the message and loader panels that driving scenes
 * reuse too.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using static Ui;

/// <summary>The menu scene "Main": garage, mode pages, shop, settings, cloud, popups and loader.</summary>
public static class MainScene
{
    public static void Build()
    {
        // The garage comes first: its Start makes the DATABASE that the other Starts read.
        Garage garage = Add<Garage>(Obj("Garage"));
        GameObject gui = Obj("GameGUI");
        GameObject page1 = Panel("Page_01", gui);
        GameObject page2 = Panel("Page_02", gui, false), page3 = Panel("Page_03", gui, false);
        GameObject page4 = Panel("Page_04", gui, false), page5 = Panel("Page_05", gui, false);
        GameObject shop = Panel("ShopPage", gui, false);

        garage.carList = new List<Garage.carObjGroup>();
        foreach (Cars.Spec spec in Cars.All)
        {
            // Each car is built with garage mode on and then hidden. Its garage entry pairs it
            // with an inactive shadow object, the spec's price and a start height of 0.5.
            GameObject car = Cars.Build(spec, true);
            car.SetActive(false);
            garage.carList.Add(new Garage.carObjGroup { car = car, shadow = Obj(spec.name + "_Shadow", null, false), price = spec.price, startY = 0.5f });
        }
        garage.fakeLoading = Label("FakeLoading", gui, "LOADING", false).gameObject;
        garage.loadingDelay = 0.5f;
        garage.GameGuiParent = gui;
        garage.Page_01 = page1; garage.Page_02 = page2; garage.Page_03 = page3; garage.Page_04 = page4; garage.Page_05 = page5;
        garage.ShopPage = shop;
        garage.levelBonusLB = Label("LevelBonus", page1);
        garage.rightButton = Button("Next", page1, garage, "clickNext");
        garage.leftButton = Button("Back", page1, garage, "clickBack");
        garage.startButton = Button("Start", page1, garage, "ClickPlayGame");
        garage.DATABASE_PREF = Cars.Database;

        GameObject shopButton = Button("ShopButton", page1, garage, "ClickShop");
        // The shop button's blink tween is shared by the purchase button and the tuning lock. The
        // purchase button's own blink goes only to the tuning lock.
        TweenAlpha shopBlink = Tween(shopButton, 0.5f);
        GUIPurchaseButton purchase = Clickable<GUIPurchaseButton>("Purchase", page1, p =>
        {
            p.garage = garage;
            p.shopButton = shopButton.GetComponent<UISprite>();
            p.shopBlink = shopBlink;
        });
        purchase.priceLB = Label("PurchasePrice", purchase.gameObject);
        TweenAlpha purchaseBlink = Tween(purchase.gameObject, 0.5f);
        garage.purchaseButton = purchase.gameObject;
        Add<GUICoinLabel>(Label("CoinLabel", page1).gameObject);
        // There are four colour buttons, indices 0 to 3, one for each colour in every car's
        // four-entry palette.
        for (int i = 0; i < 4; i++)
        {
            // A for loop has one variable for all its iterations, so each closure takes its own
            // copy. Without the copy, a closure run after the loop would see 4.
            int index = i;
            Clickable<GUICarColorButton>("Color_" + i, page1, c => c.colorIndex = index);
        }

        // Tuning, behind a lock that follows the car on show.
        GameObject tuning = Button("TuningButton", page1, garage, "ClickTuning");
        TuningPaidControl tuningLock = Add<TuningPaidControl>(tuning);
        tuningLock.lockGroup = Obj("TuningLock", tuning);
        Button("TuningBuy", tuningLock.lockGroup, tuningLock, "ClickBuyTuning");
        tuningLock.mainSprite = tuning.GetComponent<UISprite>();
        tuningLock.mainCollider = tuning.GetComponent<BoxCollider>();
        // The tuning button starts with its collider off, so NGUI sends it no clicks until the
        // collider is enabled.
        tuningLock.mainCollider.enabled = false;
        tuningLock.shopBlink = shopBlink; tuningLock.shopButton = shopButton.GetComponent<UISprite>();
        tuningLock.carPurchaseBlink = purchaseBlink; tuningLock.carPurchase = purchase.GetComponent<UISprite>();

        // Mode pages.
        Button("Challenge", page2, garage, "ClickMode_Challange");
        Button("FreeDrive", page2, garage, "ClickMode_FreeDrive");
        Button("FreeDrive2", page2, garage, "ClickMode_FreeDrive_2");
        Button("Missions", page2, garage, "ClickMissions");
        Button("RealMaps", page2, garage, "ClickRealMaps");
        Button("Back2", page2, garage, "Back_Page_02");
        // Level buttons 1 to 100 go on page 3. The "00" format pads to two digits, giving Level_01
        // to Level_99 and then Level_100.
        for (int level = 1; level <= 100; level++)
        {
            string n = "Level_" + level.ToString("00");
            // This copy exists for the same closure reason as the colour index.
            int no = level;
            GUILevelButton b = Clickable<GUILevelButton>(n, page3, l => l.levelNo = no);
            b.lvNumber = Label(n + "_No", b.gameObject);
            b.lockObj = Sprite(n + "_Lock", b.gameObject).gameObject;
            b.playObj = Sprite(n + "_Play", b.gameObject).gameObject;
        }
        Add<GUIChallengeView>(Label("ChallengeCount", page3).gameObject);
        Button("Back3", page3, garage, "Back_Page_03");
        for (int i = 1; i <= 3; i++) Button("LandSpace_0" + i, page4, garage, "ClickLandSpace_0" + i);
        Button("Bonus_01", page4, garage, "ClickBonus01");
        Button("Bonus_02", page4, garage, "ClickBonus02");
        GameObject bonus3 = Button("Bonus_03", page4, garage, "ClickBonus03");
        // The third bonus button is gated by TimerUnlock, with key BONUS_03 and back time 30. Its
        // collider starts disabled.
        Add<TimerUnlock>(bonus3, t =>
        {
            t.timerKey = "BONUS_03";
            t.backTime = 30;
            t.timerLB = Label("Bonus_03_Timer", bonus3);
            t.buttonCollider = bonus3.GetComponent<BoxCollider>();
            t.buttonCollider.enabled = false;
        });
        Button("Back4", page4, garage, "Back_Page_04");
        string[] maps = { "Terrain_Real_Racecourse", "Terrain_Real_Racecourse_2", "Terrain_Real_Racecourse_3", "Terrain_Real_Racecourse_4" };
        // There are four paid real-map tiles. Because i starts at 1, the scene name is maps[i -
        // 1]. The price grows with the square of i: 5000, 20000, 45000 and 80000.
        for (int i = 1; i <= 4; i++)
        {
            string n = "RealMap_0" + i;
            GameObject tile = Button(n, page5, garage, "ClickRealMaps_0" + i);
            PaidModeControl paid = Add<PaidModeControl>(tile);
            paid.scene_name = maps[i - 1];
            paid.price = 5000 * i * i;
            paid.buttonCollider = tile.GetComponent<BoxCollider>();
            paid.texture = Add<UITexture>(Obj(n + "_Image", tile));
            paid.normGroup = Obj(n + "_Open", tile);
            paid.lockGroup = Obj(n + "_Lock", tile);
            paid.priceLB = Label(n + "_Price", paid.lockGroup);
            paid.storePanel = shop;
            Button(n + "_Buy", paid.lockGroup, paid, "ClickBuyNow");
        }
        Button("Back5", page5, garage, "Back_Page_05");

        // Shop and store.
        for (int i = 1; i <= 3; i++)
        {
            // Builds three coin packs with IDs coin_pack_1 to coin_pack_3. The coin label formats
            // i * 10000 with group separators, so pack 1 shows 10,000 where the separator is a
            // comma. The price labels read $1.99, $2.99 and $3.99.
            GUIShopItem item = Add<GUIShopItem>(Obj("ShopItem_" + i, shop));
            item.ID = "coin_pack_" + i;
            item.addcoin = Label("ShopItem_" + i + "_Coins", item.gameObject, (i * 10000).ToString("##,#"));
            item.storePrice = Label("ShopItem_" + i + "_Price", item.gameObject, "$" + i + ".99");
            Add<BoxCollider>(item.gameObject);
            // The Unity IAP button uses the same product ID as the shop item.
            Add<IAPButton>(item.gameObject, b => b.productId = item.ID);
        }
        Button("ShopClose", shop, garage, "ClickShopClose");
        GameObject iap = Obj("IAP");
        Add<IAPPromo>(iap);
        Add<WbReport>(iap);
        Add<WbReadLocation>(Obj("Location"));
        Button("PromoButton", page1, Add<TestPromo>(Obj("PromoTest")), "_OnClick");
        // The video-ad banner targets the IAPPromo added to the IAP object just above.
        garage.videoAdBanner = Button("VideoAdBanner", page1, iap.GetComponent<IAPPromo>(), "OpenVideoPromo");

        // These builders run after the garage, pages and shop exist, because they attach buttons
        // to page 1 and the shop page.
        BuildCloud(garage, page1, shop);
        BuildSettings(page1);
        BuildPopups(page1);
        NativeMessageFor(gui);
        LoaderFor(gui);
    }

    /// <summary>
    /// Builds the cloud popup, whose hidden body holds sync and close buttons. It also builds the
    /// cloud button on page 1 with its login, logout, status icons and tutorial, the shop's restore
    /// button, and the achievement and leaderboard entry points.
    /// </summary>
    static void BuildCloud(Garage garage, GameObject page1, GameObject shop)
    {
        CloudPopup popup = Add<CloudPopup>(Obj("CloudPopup"));
        popup.bodyPanel = Panel("CloudPopupBody", popup.gameObject, false);
        popup.user_name = Label("CloudUser", popup.bodyPanel);
        popup.last_update = Label("CloudLastUpdate", popup.bodyPanel);
        popup.titleLB = Label("CloudTitle", popup.bodyPanel, "CLOUD");
        popup.waitIcon = Sprite("SyncWait", popup.bodyPanel, false).gameObject;
        popup.waitColor = new Color32(128, 128, 128, 255);
        GameObject sync = Button("Sync", popup.bodyPanel, popup, "ClickSyncCloud");
        popup.buttonCollider = sync.GetComponent<BoxCollider>();
        popup.buttonSprite = sync.GetComponent<UISprite>();
        Button("CloudPopupClose", popup.bodyPanel, popup, "ClosePopup");

        CloudGUI cloud = Clickable<CloudGUI>("CloudButton", page1);
        cloud.cloudPopup = popup;
        cloud.loginLabel = Label("LoginLabel", cloud.gameObject, "LOGIN");
        cloud.userAlias = Label("UserAlias", cloud.gameObject, "", false);
        GameObject logoutGroup = Obj("LogOutGroup", page1);
        // The logout switch is given its own group object as its logoutButton.
        Add<switchLogout>(logoutGroup, s => s.logoutButton = logoutGroup);
        cloud.logOutButton = Button("LogOut", logoutGroup, cloud, "ClickLogOut", false);
        cloud.waitIcon = Sprite("CloudWait", cloud.gameObject, false).gameObject;
        cloud.onIcons = Sprite("CloudOn", cloud.gameObject, false).gameObject;
        cloud.offIcons = Sprite("CloudOff", cloud.gameObject).gameObject;
        cloud.tutorialObj = Label("CloudTutorial", page1, "Tap to sync your progress", false).gameObject;
        cloud.restoreWait = Label("RestoreWait", shop, "WAIT", false).gameObject;
        cloud.shopPanel = shop;
        // The restore button lives on the shop page but calls ExternalRestore on the cloud script,
        // which keeps the button's collider.
        cloud.restoreCollider = Button("Restore", shop, cloud, "ExternalRestore").GetComponent<BoxCollider>();
        cloud.normColor = new Color32(255, 255, 255, 255);
        cloud.loadingColor = new Color32(128, 128, 128, 255);

        GameObject achievements = Button("Achievements", page1, garage, "ClickShowArchievement");
        Button("LeaderboardButton", page1, garage, "ClickShowLeaderboard");
        // The achievements button is handed to the platform switch set to ANDROID_ON.
        Add<switchPlatformFunction>(Obj("AndroidOnly"), s => { s._platformSwitch = switchPlatformFunction.platformSwitch.ANDROID_ON; s.logoutButton = achievements; });
        // There is one icon per runtime platform, Android and iPhone, each paired with its
        // platform for PlatformTogle.
        Add<PlatformTogle>(Obj("PlatformIcons"), p => p.onOffList = List(
            new PlatformTogle.PlatformOnOff { platform = RuntimePlatform.Android, targetObj = Sprite("GooglePlayIcon", page1).gameObject },
            new PlatformTogle.PlatformOnOff { platform = RuntimePlatform.IPhonePlayer, targetObj = Sprite("GameCenterIcon", page1).gameObject }));
        LeaderboardGUI boards = Add<LeaderboardGUI>(Obj("Leaderboards"));
        boards.panel = Panel("LeaderboardPanel", boards.gameObject, false);
        for (int i = 1; i <= 4; i++) Button("Board_0" + i, boards.panel, boards, "Open_LD_Forest_Map_0" + i);
        Button("LeaderboardClose", boards.panel, boards, "ClosePanel");
    }

    static void BuildSettings(GameObject page1)
    {
        // The settings window starts hidden. Each option button in it gets a hidden border sprite,
        // and the script keeps the border rather than the button.
        GUISetting setting = Add<GUISetting>(Obj("Settings"));
        GameObject window = setting.SettingWindow = Panel("SettingWindow", setting.gameObject, false);
        Button("SettingButton", page1, setting, "OpenSetting");
        Button("SettingClose", window, setting, "CloseSetting");
        // Makes the button on the window, adds an inactive border sprite as its child, and returns
        // the border's GameObject.
        GameObject Bordered(string name, string method) { return Sprite(name + "_Border", Button(name, window, setting, method), false).gameObject; }
        setting.border_style01 = Bordered("Style_01", "ClickStyle_01");
        setting.border_style02 = Bordered("Style_02", "ClickStyle_02");
        setting.border_style03 = Bordered("Style_03", "ClickStyle_03");
        setting.sfx_border = Bordered("SFX", "ClickSFX");
        setting.music_border = Bordered("Music", "ClickMusic");
        setting.highBorder = Bordered("High", "ClickHigh");
        setting.lowBorder = Bordered("Low", "ClickLow");
    }

    static void BuildPopups(GameObject page1)
    {
        // Builds the popups that sit over page 1: purchase confirmation, rate-us, sale offer,
        // update and mini update, and exit confirmation, plus an FPS label. Each popup panel
        // starts hidden.
        GUIPurchaseDialog dialog = Add<GUIPurchaseDialog>(Obj("PurchaseDialog"));
        dialog.dialogWindow = Panel("DialogWindow", dialog.gameObject, false);
        dialog.priceLB = Label("DialogPrice", dialog.dialogWindow);
        Button("Confirm", dialog.dialogWindow, dialog, "ClickConfirm");
        Button("Cancel", dialog.dialogWindow, dialog, "ClickCancel");

        Clickable<GUIRateUs>("RateUs", page1);
        GUIRateUsPopup rate = Add<GUIRateUsPopup>(Obj("RateUsPopup"));
        rate.RtUspanel = Panel("RateUsPanel", rate.gameObject, false);
        Button("RateGo", rate.RtUspanel, rate, "ClickGo");
        Button("RateClose", rate.RtUspanel, rate, "ClickClose");
        GUIRateUsToglePanel toggle = Add<GUIRateUsToglePanel>(Obj("RateToggle", page1));
        toggle.rtusAddCoin = Button("RateAddCoin", toggle.gameObject, toggle, "ClickRtUsAddCoin");
        // The static rate-us object is a second GUIRateUs clickable, kept by the toggle panel
        // beside its add-coin button.
        toggle.rtusStatic = Clickable<GUIRateUs>("RateStatic", toggle.gameObject).gameObject;

        GUISaleOffPopup sale = Add<GUISaleOffPopup>(Obj("SaleOff"), s => s.productCode = "coin_promo_500");
        sale.promo_panel = Panel("SaleOffPanel", sale.gameObject, false);
        sale.priceLB = Label("SaleOffPrice", sale.promo_panel, "$0.99");
        Button("SaleOffClose", sale.promo_panel, sale, "ClickClose");
        // The buy button's product ID reads the productCode given to the sale script when that
        // script was added above, so that assignment has to come first.
        Add<IAPButton>(Button("SaleOffBuy", sale.promo_panel, sale, "ClickBuynow"), b => b.productId = sale.productCode);

        GUIUpdateSystem update = Add<GUIUpdateSystem>(Obj("UpdateSystem"), u => u.packetName = "com.brirevel.offroad");
        update.panel = Panel("UpdatePanel", update.gameObject, false);
        update.updateImage = Add<UITexture>(Obj("UpdateImage", update.panel));
        Button("UpdateGo", update.panel, update, "ClickUpdate");
        Button("UpdateCancel", update.panel, update, "ClickCancel");
        GUIMiniUpdateSystem mini = Add<GUIMiniUpdateSystem>(Obj("MiniUpdate"));
        mini.feedbackPanel = Label("Feedback", page1, "FEEDBACK").gameObject;
        mini.panel = Panel("MiniUpdatePanel", page1, false);
        mini.miniTexture = Add<UITexture>(Obj("MiniUpdateImage", mini.panel));
        Button("MiniUpdateGo", mini.panel, mini, "OnClickUpdate");

        GUIExitSystem exit = Add<GUIExitSystem>(Obj("ExitSystem"));
        // The exit system keeps page 1's UIPanel as its main panel.
        exit.mainPanel = page1.GetComponent<UIPanel>();
        exit.popupPanel = Panel("ExitPopup", exit.gameObject, false);
        exit.exitButtonObj = Button("ExitButton", page1, exit, "OpenPopup");
        Button("ExitYes", exit.popupPanel, exit, "ClickYes");
        Button("ExitNo", exit.popupPanel, exit, "ClickNo");

        // Unlike in the driving scenes, this FPS label sits under the FPS object rather than under
        // a GUI root.
        Add<FpsRead>(Obj("FPS"), f => f.fpsLabel = Label("FpsText", f.gameObject));
    }

    public static void NativeMessageFor(GameObject gui)
    {
        // Adds a message script with a hidden panel under gui. The panel holds one label and a
        // tween of length 2 that calls OnEndTween. Both the menu and the tuning scene use it.
        NativeMessage message = Add<NativeMessage>(Obj("NativeMessage"));
        message.messagePanel = Panel("MessagePanel", gui, false);
        message.msgLB = Label("MessageText", message.messagePanel);
        Tween(message.messagePanel, 2, message, "OnEndTween");
    }

    public static void LoaderFor(GameObject gui)
    {
        // Adds a scene loader whose hidden Loader panel under gui holds a progress bar. The menu
        // calls it, and so does every driving scene built through Levels.BuildCommon.
        SceneLoader loader = Add<SceneLoader>(Obj("SceneLoader"));
        loader.loaderParent = Panel("Loader", gui, false);
        loader.progressBar = Add<UIProgressBar>(Obj("LoaderBar", loader.loaderParent));
    }
}
