/*
 * Stand-in for the game's Unity scene and its prefabs and assets: builds, with blank placeholders
 * for art, what the scene would hold. A Loader whose objects are the TextData asset, the managers
 * prefab and the canvas prefab; every prefab the scripts instantiate; every button wired to the
 * handler it serves. Prefabs and assets are built as prefab assets (PlayerLoop.BuildPrefabs), so
 * their scripts wake only in the clones that the game instantiates.
 */
using System.IO;
using Main.Data;
using Main.Game;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace OneLinePlayer
{
    public static class SceneBuilder
    {
        public const float CanvasWidth = 720;
        public const float CanvasHeight = 1280;

        /// <summary>
        /// Canvas units per step of the stage grid (GameAreaAdjustController.scale).
        /// </summary>
        public const float BoardScale = 100;

        /// <summary>
        /// Builds the scene; the Loader wakes at once and instantiates its objects on the next frame.
        /// </summary>
        public static void Build()
        {
            TextData textData;
            GameObject managers, canvas;
            using (PlayerLoop.BuildPrefabs())
            {
                textData = LoadAsset<TextData>("TextData");
                var gameData = ScriptableObject.CreateInstance<GameData>();
                gameData.name = "GameData";
                gameData.worldInfo = JsonUtility.FromJson<WorldInfo>(ReadResource("GameData"));
                var itemMaster = ScriptableObject.CreateInstance<IAPItemMaster>();
                itemMaster.name = "IAPItemMaster";
                itemMaster.ItemElementList = JsonUtility.FromJson<ItemList>(ReadResource("IAPItemMaster")).ItemElementList;

                managers = BuildManagers(itemMaster);
                canvas = BuildCanvas(gameData);
            }

            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();

            var loaderObject = new GameObject("Loader");
            loaderObject.SetActive(false);
            var loader = loaderObject.AddComponent<Loader>();
            Scene.Set(loader, "objects", new Object[] { textData, managers, canvas });
            loaderObject.SetActive(true);
        }

        private static string ReadResource(string name)
        {
            return File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", name + ".json"));
        }

        private static T LoadAsset<T>(string name) where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            JsonUtility.FromJsonOverwrite(ReadResource(name), asset);
            return asset;
        }

        /// <summary>
        /// The item master's fields; the asset itself is a list to JSON readers, as it is enumerable.
        /// </summary>
        [System.Serializable]
        private class ItemList
        {
            public System.Collections.Generic.List<IAPItemMaster.ItemElement> ItemElementList = new System.Collections.Generic.List<IAPItemMaster.ItemElement>();
        }

        private static GameObject Prefab(string name, float width = 0, float height = 0)
        {
            return Scene.Child(null, name, 0, 0, width, height);
        }

        /// <summary>
        /// A dialog prefab: a full-screen backdrop that takes the taps meant for what is under it.
        /// </summary>
        private static GameObject DialogPrefab(string name)
        {
            var go = Prefab(name, CanvasWidth, CanvasHeight);
            go.AddComponent<Image>();
            return go;
        }

        private static AudioClip Clip(string name, float seconds)
        {
            return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
        }

        private static GameObject BuildManagers(IAPItemMaster itemMaster)
        {
            var managers = new GameObject("Managers");

            var sound = managers.AddComponent<SoundManager>();
            Scene.Set(sound, "mainBGM", Clip("MainBGM", 120));
            Scene.Set(sound, "gameBGM", new[] { Clip("GameBGM1", 120), Clip("GameBGM2", 120), Clip("GameBGM3", 120) });
            Scene.Set(sound, "selectSE", Clip("SelectSE", 0.3f));
            Scene.Set(sound, "connectOneSE", Clip("ConnectOneSE", 0.5f));
            Scene.Set(sound, "connectAllSE", Clip("ConnectAllSE", 1.5f));
            Scene.Set(sound, "hintSE", Clip("HintSE", 1f));

            var iap = managers.AddComponent<IAPManager>();
            Scene.Set(iap, "publicKey", new TextAsset("PLACEHOLDER-GOOGLE-PLAY-PUBLIC-KEY"));
            Scene.Set(iap, "itemMaster", itemMaster);

            managers.AddComponent<IAPInitializer>();
            managers.AddComponent<AdManager>();
            managers.AddComponent<DailyBonusManager>();
            managers.AddComponent<ServerTimeManager>();
            managers.AddComponent<PushServiceManager>();
            managers.AddComponent<TrackingInitializer>();
            return managers;
        }

        private static GameObject BuildCanvas(GameData gameData)
        {
            var canvas = Prefab("Canvas", CanvasWidth, CanvasHeight);
            canvas.AddComponent<Canvas>();
            var sceneData = canvas.AddComponent<SceneData>();

            var home = BuildHome(canvas);
            var recommend = BuildRecommend(canvas);
            var levelSelect = BuildLevelSelect(canvas);
            var stageSelect = BuildStageSelect(canvas);
            var game = BuildGame(canvas);
            var shield = Scene.Image(canvas, "Shield", 0, 0, CanvasWidth, CanvasHeight).gameObject;
            shield.SetActive(false);
            // The shop sits over the dialogs, as the result dialog stays open under a shop opened
            // from it; the topmost dialogs (errors, rewards) come over the shop.
            var dialogs = BuildDialogs(canvas);
            var shop = BuildShop(canvas);
            var topMost = Scene.Child(canvas, "DialogsTopMost", 0, 0, CanvasWidth, CanvasHeight);
            Scene.Set(dialogs, "dialogRootTopMost", topMost.transform);
            BuildParticles(canvas);

            Scene.Set(sceneData, "gameData", gameData);
            Scene.Set(sceneData, "homeRootController", home);
            Scene.Set(sceneData, "recommendRootController", recommend);
            Scene.Set(sceneData, "shopRootController", shop);
            Scene.Set(sceneData, "levelSelectRootController", levelSelect);
            Scene.Set(sceneData, "stageSelectRootController", stageSelect);
            Scene.Set(sceneData, "gameRootController", game);
            Scene.Set(sceneData, "shieldObject", shield);
            Scene.Set(sceneData, "dialogManager", dialogs);
            Scene.Set(sceneData, "PointEffectPrefab", BuildPointEffect());

            AutoWire.Fill(canvas);
            return canvas;
        }

        private static GameObject Screen(GameObject canvas, string name, bool active)
        {
            var screen = Scene.Child(canvas, name, 0, 0, CanvasWidth, CanvasHeight);
            screen.SetActive(active);
            return screen;
        }

        private static HomeRootController BuildHome(GameObject canvas)
        {
            var screen = Screen(canvas, "HomeScreen", true);
            var home = screen.AddComponent<HomeRootController>();

            Scene.Child(screen, "HomeAnimationImage", 0, 350, 200, 100).AddComponent<HomeAnimationImageController>().speed = 1f;
            Scene.Image(screen, "TitleImage", 0, 250);
            Scene.Button(screen, "StartButton", home, "OnStartClick", 0, 100);

            var daily = Scene.Child(screen, "DailyBonus", 0, -100);
            var dailyController = daily.AddComponent<DailyBonusButtonController>();
            var on = Scene.Button(daily, "DailyBonusButton", null, null, 0, 0);
            var off = Scene.Button(daily, "DailyBonusWaitButton", null, null, 0, 0, withSE: false);
            Scene.Set(dailyController, "On", on);
            Scene.Set(dailyController, "Off", off);
            Scene.Set(dailyController, "OffText", Scene.Text(off.gameObject, "TimeText"));

            var sound = Scene.Button(screen, "SoundButton", home, "OnSoundButtonClick", -240, -300, withSE: false);
            Scene.Set(home, "soundOnImage", Scene.Image(sound.gameObject, "SoundOnImage"));
            Scene.Set(home, "soundOffImage", Scene.Image(sound.gameObject, "SoundOffImage"));
            Scene.Button(screen, "RankingButton", home, "OnRankingButtonClick", -80, -300);
            Scene.Button(screen, "AchievementButton", home, "OnAchivementButtonClick", 80, -300);
            Scene.Button(screen, "ShareButton", home, "OnShareButtonClick", 240, -300);
            Scene.Button(screen, "ShopButton", home, "OnShopButtonClick", -160, -450);

            var recommendButton = Scene.Button(screen, "RecommendButton", null, null, 160, -450);
            var recommendController = recommendButton.gameObject.AddComponent<RecommendAppsButtonController>();
            recommendButton.onClick.AddPersistentListener(recommendController, "OnClick");
            Scene.Set(home, "recommendAppsButton", recommendController);
            return home;
        }

        private static RecommendRootController BuildRecommend(GameObject canvas)
        {
            var screen = Screen(canvas, "RecommendScreen", false);
            var recommend = screen.AddComponent<RecommendRootController>();
            Scene.Set(recommend, "titleText", Scene.Text(screen, "TitleText", 0, 560));
            Scene.Button(screen, "BackButton", recommend, "OnCloseButtnClick", -280, 560);

            var list = Scene.Child(screen, "RecommendList", 0, 0);
            var scrollView = list.AddComponent<RecommendScrollView>();
            Scene.Set(scrollView, "content", Scene.Child(list, "Content"));

            var element = Prefab("RecommendApp");
            var elementController = element.AddComponent<RecommendScrollViewElement>();
            element.AddComponent<Image>();
            element.AddComponent<Button>().onClick.AddPersistentListener(elementController, "OnClick");
            element.AddComponent<ButtonSE>();
            Scene.Image(element, "Icon", -220, 0);
            AutoWire.Fill(element);
            Scene.Set(scrollView, "elementPrefab", element);

            Scene.Set(recommend, "recommendScrollView", scrollView);
            return recommend;
        }

        private static LevelSelectRootController BuildLevelSelect(GameObject canvas)
        {
            var screen = Screen(canvas, "LevelSelectScreen", false);
            var levelSelect = screen.AddComponent<LevelSelectRootController>();
            Scene.Button(screen, "BackButton", levelSelect, "OnCloseButtonClick", -280, 560);
            Scene.Set(levelSelect, "clearCountText", Scene.Text(screen, "ClearCountText", 0, 500));
            Scene.Set(levelSelect, "allClearTrophyImage", Scene.Image(screen, "AllClearTrophyImage", 150, 500));
            Scene.Set(levelSelect, "levelListRootObject", Scene.Child(screen, "LevelList"));

            var item = Prefab("LevelButton");
            var controller = item.AddComponent<LevelSelectButtonController>();
            item.AddComponent<Image>();
            item.AddComponent<Button>().onClick.AddPersistentListener(controller, "OnClick");
            item.AddComponent<ButtonSE>();
            AutoWire.Fill(item);
            Scene.Set(levelSelect, "levelListItemPrefab", item);
            return levelSelect;
        }

        private static StageSelectRootController BuildStageSelect(GameObject canvas)
        {
            var screen = Screen(canvas, "StageSelectScreen", false);
            var stageSelect = screen.AddComponent<StageSelectRootController>();
            Scene.Button(screen, "BackButton", stageSelect, "OnCloseButtonClick", -280, 560);
            Scene.Set(stageSelect, "levelText", Scene.Text(screen, "LevelText", 0, 560));
            Scene.Set(stageSelect, "stageListRootObject", Scene.Child(screen, "StageList"));

            var item = Prefab("StageButton");
            var controller = item.AddComponent<StageSelectButtonController>();
            item.AddComponent<Image>();
            var button = item.AddComponent<Button>();
            button.onClick.AddPersistentListener(controller, "OnClick");
            item.AddComponent<ButtonSE>();
            Scene.Set(controller, "button", button);
            AutoWire.Fill(item);
            Scene.Set(stageSelect, "stageListItemPrefab", item);
            return stageSelect;
        }

        private static GameObject BoardRoot(GameObject screen, string name)
        {
            var root = Scene.Child(screen, name);
            root.AddComponent<GameAreaAdjustController>().scale = BoardScale;
            return root;
        }

        private static GameRootController BuildGame(GameObject canvas)
        {
            var screen = Screen(canvas, "GameScreen", false);
            var game = screen.AddComponent<GameRootController>();

            // Header at the top and the buttons bar at the bottom, clear of the board (grid y -3..3).
            var header = Scene.Child(screen, "Header", 0, CanvasHeight / 2 - 80, CanvasWidth, 160);
            Scene.Set(game, "headerBGImage", header.AddComponent<RawImage>());
            Scene.Set(game, "clearHeaderBGImage", Scene.Image(header, "ClearHeaderImage"));
            Scene.Set(game, "levelNumberText", Scene.Text(header, "LevelNumberText", -200, 0));
            Scene.Set(game, "stageNumberText", Scene.Text(header, "StageNumberText", -80, 0));
            Scene.Button(header, "PauseButton", game, "OnPasueClick", 280, 0);

            var bar = Scene.Child(screen, "ButtonsBar", 0, -CanvasHeight / 2 + 80, CanvasWidth, 160);
            Scene.Set(game, "buttonsBGImage", bar.AddComponent<Image>());
            Scene.Button(bar, "UndoButton", game, "OnBackClick", -220, 0);
            Scene.Button(bar, "ResetButton", game, "Reset", 0, 0);
            var hintButton = Scene.Button(bar, "HintButton", null, null, 220, 0, withSE: false);
            var hint = hintButton.gameObject.AddComponent<HintButtonController>();
            hintButton.onClick.AddPersistentListener(hint, "OnClick");
            Scene.Set(hint, "button", hintButton);
            hint.hintCountText = Scene.Text(hintButton.gameObject, "HintCountText", 50, 30);
            var dot = Scene.Child(hintButton.gameObject, "HintDot").AddComponent<FlashAndFadeDotEffect>();
            Scene.Set(dot, "dot", Scene.Image(dot.gameObject, "Dot"));
            Scene.Set(dot, "fadeInTime", 0.1f);
            Scene.Set(dot, "fadeOutTime", 0.4f);
            Scene.Set(hint, "dotEffect", dot);

            var lines = BoardRoot(screen, "LinesRoot");
            var drawLine = BoardRoot(screen, "DrawLineRoot");
            var currentPointRoot = BoardRoot(screen, "CurrentPointRoot");
            var points = BoardRoot(screen, "PointsRoot");
            game.linesRootObject = lines;
            game.pointsRootObject = points;
            Scene.Set(game, "drawLineImage", Scene.Image(drawLine, "DrawLineImage"));
            NoRaycast(drawLine);
            Scene.Set(game, "currentPointRoot", currentPointRoot.transform);
            Scene.Set(game, "orderAdjuster", lines.AddComponent<OrderAdjuster>());

            var currentPoint = Prefab("CurrentPoint");
            Scene.Set(currentPoint.AddComponent<CurrentPoint>(), "image", Scene.Image(currentPoint, "Image"));
            NoRaycast(currentPoint);
            Scene.Set(game, "currentPointPrefab", currentPoint);

            var point = Prefab("Point", 0.6f, 0.6f);
            var pointController = point.AddComponent<PointController>();
            Scene.Set(pointController, "pointImage", Scene.Image(point, "PointImage", 0, 0, 0.6f, 0.6f));
            AutoWire.Fill(point);
            game.pointPrefab = point;

            game.normalLinePrefab = LinePrefab("NormalLine");
            game.onewayLinePrefab = LinePrefab("OneWayLine");
            game.twiceLinePrefab = LinePrefab("TwiceLine");
            var flash = Prefab("Flash");
            flash.AddComponent<Image>();
            game.flashPrefab = flash;
            return game;
        }

        private static GameObject LinePrefab(string name)
        {
            var line = Prefab(name);
            line.AddComponent<LineController>();
            AutoWire.Fill(line);
            NoRaycast(line);
            return line;
        }

        /// <summary>
        /// Decoration that lets taps through to what is under it, as the points under effects.
        /// </summary>
        private static void NoRaycast(GameObject go)
        {
            foreach (var graphic in go.GetComponentsInChildren<Graphic>(true))
            {
                graphic.raycastTarget = false;
            }
        }

        private static ShopRootController BuildShop(GameObject canvas)
        {
            var screen = Screen(canvas, "ShopScreen", false);
            var shop = screen.AddComponent<ShopRootController>();
            Scene.Button(screen, "BackButton", shop, "OnCloseClick", -280, 560);
            Scene.Set(shop, "hintCount", Scene.Text(screen, "HintCountText", 200, 560));
            Scene.Set(shop, "restoreButton", Scene.Button(screen, "RestoreButton", shop, "OnRestoreClick", 0, -500).gameObject);

            var list = Scene.Child(screen, "ShopList");
            var scroll = list.AddComponent<ShopScrollViewController>();
            Scene.Set(scroll, "content", Scene.Child(list, "Content"));
            Scene.Set(scroll, "rowPrefab", Prefab("ShopRow"));
            var item = Prefab("ShopItem");
            var itemController = item.AddComponent<ShopItemButtonController>();
            item.AddComponent<Image>();
            item.AddComponent<Button>().onClick.AddPersistentListener(itemController, "OnClick");
            item.AddComponent<ButtonSE>();
            AutoWire.Fill(item);
            Scene.Set(scroll, "itemPrefab", item);
            Scene.Set(shop, "scroll", scroll);
            return shop;
        }

        private static DialogManager BuildDialogs(GameObject canvas)
        {
            var dialogs = Scene.Child(canvas, "Dialogs", 0, 0, CanvasWidth, CanvasHeight);
            var manager = dialogs.AddComponent<DialogManager>();

            Scene.Set(manager, "infoDialogPrefab", BuildInfoDialog());
            Scene.Set(manager, "lockedDialogPrefab", BuildLockedDialog());
            var movie = DialogPrefab("MovieDialog");
            Scene.Set(manager, "movieDialogPrefab", movie);
            Scene.Set(manager, "clearDialogPrefab", BuildClearDialog());
            Scene.Set(manager, "pauseDialogPrefab", BuildPauseDialog());
            Scene.Set(manager, "resultNoAdDialogPrefab", BuildResultDialog("ResultDialog", false));
            Scene.Set(manager, "resultRectangleAdDialog", BuildResultDialog("ResultAdDialog", true));
            Scene.Set(manager, "dailyBonusDialog", BuildDailyBonusDialog());
            Scene.Set(manager, "tutorialDialog", BuildTutorialDialog("TutorialDialog"));
            Scene.Set(manager, "tutorialOneWayDialog", BuildTutorialDialog("TutorialOneWayDialog"));
            Scene.Set(manager, "tutotialMultiWayDialog", BuildTutorialDialog("TutorialMultiLineDialog"));
            return manager;
        }

        private static GameObject BuildInfoDialog()
        {
            var dialog = DialogPrefab("InfoDialog");
            var controller = dialog.AddComponent<InfoDialogController>();
            Scene.Set(controller, "title", Scene.Text(dialog, "TitleText", 0, 200));
            Scene.Set(controller, "message", Scene.Text(dialog, "MessageText", 0, 50));
            var ok = Scene.Button(dialog, "OKButton", controller, "OnClick", 0, -200);
            Scene.Set(controller, "okButtonText", Scene.Text(ok.gameObject, "OkButtonText"));
            return dialog;
        }

        private static GameObject BuildLockedDialog()
        {
            var dialog = DialogPrefab("LockedDialog");
            var controller = dialog.AddComponent<LockedDialogController>();
            Scene.Set(controller, "titleText", Scene.Text(dialog, "TitleText", 0, 300));
            Scene.Set(controller, "levelText", Scene.Text(dialog, "LevelText", 0, 200));
            Scene.Set(controller, "messageText", Scene.Text(dialog, "MessageText", 0, 100));

            var purchase = Scene.Button(dialog, "PurchaseButton", controller, "OnPurchaseClick", 0, -100);
            var purchaseButton = purchase.gameObject.AddComponent<LockedDialogPurchaseButton>();
            var price = Scene.Text(purchase.gameObject, "PriceText", 0, -20);
            Scene.Set(purchaseButton, "tintChangeImageList", new System.Collections.Generic.List<Image> { purchase.GetComponent<Image>() });
            Scene.Set(purchaseButton, "price", price);
            Scene.Set(controller, "purchaseButton", purchaseButton);
            Scene.Set(controller, "priceText", price);
            Scene.Set(controller, "purchaseText", Scene.Text(purchase.gameObject, "PurchaseText", 0, 20));

            var review = Scene.Button(dialog, "ReviewButton", controller, "OnReviewButtonClick", 0, -220);
            Scene.Set(controller, "reviewButton", review.gameObject);
            Scene.Set(controller, "reviewText", Scene.Text(review.gameObject, "ReviewText"));
            Scene.Set(controller, "spacer", Scene.Child(dialog, "Spacer", 0, -220));

            var cancel = Scene.Button(dialog, "CancelButton", controller, "OnCancelButtonClick", 0, -340);
            Scene.Set(controller, "cancelText", Scene.Text(cancel.gameObject, "CancelText"));
            return dialog;
        }

        private static GameObject BuildClearDialog()
        {
            var dialog = DialogPrefab("ClearDialog");
            var controller = dialog.AddComponent<ClearDialogController>();
            Scene.Set(controller, "animation", Scene.Child(dialog, "CompleteAnimation", 0, 350));
            Scene.Set(controller, "titleText", Scene.Text(dialog, "TitleText", 0, 250));
            Scene.Set(controller, "messageHeaderText", Scene.Text(dialog, "MessageHeaderText", 0, 150));
            Scene.Set(controller, "messageBodyText", Scene.Text(dialog, "MessageBodyText", 0, 0));
            // The handlers come from the caller at run time (OnClickAsObservable), not the inspector.
            var yes = Scene.Button(dialog, "YesButton", null, null, 150, -250);
            var no = Scene.Button(dialog, "NoButton", null, null, -150, -250);
            Scene.Set(controller, "reviewButton", yes);
            Scene.Set(controller, "reviewButtonText", Scene.Text(yes.gameObject, "YesButtonText"));
            Scene.Set(controller, "cancelButton", no);
            Scene.Set(controller, "cancelButtonText", Scene.Text(no.gameObject, "NoButtonText"));
            return dialog;
        }

        private static GameObject BuildPauseDialog()
        {
            var dialog = DialogPrefab("PauseDialog");
            var controller = dialog.AddComponent<PauseDialogController>();
            var resume = Scene.Button(dialog, "ResumeButton", controller, "OnResumeButtonClick", 0, 150);
            Scene.Set(controller, "resumeButtonText", Scene.Text(resume.gameObject, "ResumeButtonText"));
            var stageSelect = Scene.Button(dialog, "StageSelectButton", controller, "OnStageSelectButtonClick", 0, 0);
            Scene.Set(controller, "stageSelectButtonText", Scene.Text(stageSelect.gameObject, "StageSelectButtonText"));
            var home = Scene.Button(dialog, "HomeButton", controller, "OnHomeButtonClick", 0, -150);
            Scene.Set(controller, "homeButtonText", Scene.Text(home.gameObject, "HomeButtonText"));
            Scene.Set(controller, "adImage", Scene.Image(dialog, "AdImage", 0, -400));
            return dialog;
        }

        private static GameObject BuildResultDialog(string name, bool withRectangleAd)
        {
            var dialog = DialogPrefab(name);
            var controller = dialog.AddComponent<ResultDialogController>();
            Scene.Set(controller, "star", (RectTransform)Scene.Child(dialog, "Star", 0, 350).transform);
            Scene.Set(controller, "congrat", Scene.Text(dialog, "CongratText", 0, 250));
            if (withRectangleAd)
            {
                Scene.Child(dialog, "RectangleAdSpace", 0, 0);
            }
            var buttons = new[]
            {
                Scene.Button(dialog, "NextButton", controller, "OnNextClick", 0, -200),
                Scene.Button(dialog, "HomeButton", controller, "OnHomeClick", -200, -350),
                Scene.Button(dialog, "ShopButton", controller, "OnShopClick", 0, -350),
                Scene.Button(dialog, "ShareButton", controller, "OnShareClick", 200, -350),
            };
            Scene.Set(controller, "buttons", buttons);
            return dialog;
        }

        private static GameObject BuildDailyBonusDialog()
        {
            var dialog = DialogPrefab("DailyBonusDialog");
            var controller = dialog.AddComponent<DailyBonusDialogController>();
            Scene.Set(controller, "titleText", Scene.Text(dialog, "TitleText", 0, 200));
            Scene.Set(controller, "messageText", Scene.Text(dialog, "MessageText", 0, 50));
            // Its handler is added by the dialog itself at run time.
            var ok = Scene.Button(dialog, "OKButton", null, null, 0, -200);
            Scene.Set(controller, "okButton", ok);
            Scene.Set(controller, "okButtonText", Scene.Text(ok.gameObject, "OkButtonText"));
            return dialog;
        }

        private static GameObject BuildTutorialDialog(string name)
        {
            var dialog = DialogPrefab(name);
            var controller = dialog.AddComponent<TutorialDialogController>();
            var ok = Scene.Button(dialog, "OKButton", controller, "OnOkButtonClick", 0, -400);
            Scene.Set(controller, "okButtonText", Scene.Text(ok.gameObject, "OkButtonText"));
            AutoWire.Fill(dialog);
            return dialog;
        }

        private static GameObject BuildPointEffect()
        {
            var effect = Prefab("PointEffect");
            Scene.Set(effect.AddComponent<PointEffect>(), "flashImage", Scene.Image(effect, "FlashImage"));
            NoRaycast(effect);
            return effect;
        }

        private static void BuildParticles(GameObject canvas)
        {
            var factory = Scene.Child(canvas, "Particles").AddComponent<Particle2DFactory>();
            var particle = new GameObject("Particle");
            particle.AddComponent<SpriteRenderer>();
            particle.AddComponent<Rigidbody2D>();
            Scene.Set(factory, "particlePrefab", particle.AddComponent<Particle2D>());
        }
    }
}
