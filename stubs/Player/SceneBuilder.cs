/*
 * Stand-in for the game's Unity scene and its prefabs and assets: builds, with blank placeholders
 * for art, what the scene would hold. A Loader whose objects are the TextData asset, the managers
 * prefab and the canvas prefab; every prefab the scripts instantiate; every button wired to the
 * handler it serves; the other fields filled by AutoWire. Prefabs and assets are built as prefab
 * assets (PlayerLoop.BuildPrefabs), so their scripts wake only in the clones that the game instantiates.
 */
using System.Collections.Generic;
using Main.Data;
using Main.Game;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace OneLinePlayer
{
    public static class SceneBuilder
    {
        private const float CanvasWidth = 720;
        private const float CanvasHeight = 1280;

        private static readonly List<GameObject> prefabs = new List<GameObject>();

        /// <summary>
        /// Builds the scene; the Loader wakes at once and instantiates its objects on the next frame.
        /// </summary>
        public static void Build()
        {
            var textData = ScriptableObject.CreateInstance<TextData>();
            textData.name = "TextData";
            JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("TextData").text, textData);
            GameObject managers, canvas;
            prefabs.Clear();
            using (PlayerLoop.BuildPrefabs())
            {
                managers = BuildManagers();
                canvas = BuildCanvas();
                foreach (var prefab in prefabs)
                {
                    AutoWire.Fill(prefab);
                }
            }

            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            var loaderObject = new GameObject("Loader");
            loaderObject.SetActive(false);
            Scene.Set(loaderObject.AddComponent<Loader>(), "objects", new Object[] { textData, managers, canvas });
            loaderObject.SetActive(true);
        }

        /// <summary>
        /// A prefab root; its empty fields are filled when the whole scene is built.
        /// </summary>
        private static GameObject Prefab(string name, float width = 0, float height = 0)
        {
            var prefab = Scene.Child(null, name, 0, 0, width, height);
            prefabs.Add(prefab);
            return prefab;
        }

        /// <summary>
        /// A screen (parent: the canvas) or a dialog prefab (no parent; a full-screen backdrop takes
        /// the taps meant for what is under it) with its controller and buttons: "Name.Method" wired
        /// to the controller, "Name" alone for those the controller wires at run time.
        /// </summary>
        private static T Panel<T>(GameObject parent, string name, params string[] buttons) where T : MonoBehaviour
        {
            var panel = parent == null ? Prefab(name, CanvasWidth, CanvasHeight) : Scene.Child(parent, name, 0, 0, CanvasWidth, CanvasHeight);
            if (parent == null)
            {
                panel.AddComponent<Image>();
            }
            var controller = panel.AddComponent<T>();
            foreach (var button in buttons)
            {
                var parts = button.Split('.');
                Scene.Button(panel, parts[0], controller, parts.Length > 1 ? parts[1] : null);
            }
            panel.SetActive(parent == null);
            return controller;
        }

        private static AudioClip Clip(string name, float seconds)
        {
            return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
        }

        private static GameObject BuildManagers()
        {
            var managers = new GameObject("Managers");
            var sound = managers.AddComponent<SoundManager>();
            Scene.Set(sound, "mainBGM", Clip("MainBGM", 120));
            Scene.Set(sound, "gameBGM", new[] { Clip("GameBGM1", 120), Clip("GameBGM2", 120), Clip("GameBGM3", 120) });
            Scene.Set(sound, "selectSE", Clip("SelectSE", 0.3f));
            Scene.Set(sound, "connectOneSE", Clip("ConnectOneSE", 0.5f));
            Scene.Set(sound, "connectAllSE", Clip("ConnectAllSE", 1.5f));
            Scene.Set(sound, "hintSE", Clip("HintSE", 1f));

            var itemMaster = ScriptableObject.CreateInstance<IAPItemMaster>();
            itemMaster.name = "IAPItemMaster";
            JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("IAPItemMaster").text, itemMaster);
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

        private static GameObject BuildCanvas()
        {
            var canvas = Prefab("Canvas", CanvasWidth, CanvasHeight);
            canvas.AddComponent<Canvas>();
            var sceneData = canvas.AddComponent<SceneData>();
            var gameData = ScriptableObject.CreateInstance<GameData>();
            gameData.name = "GameData";
            gameData.worldInfo = JsonUtility.FromJson<WorldInfo>(Resources.Load<TextAsset>("GameData").text);
            Scene.Set(sceneData, "gameData", gameData);

            Scene.Set(sceneData, "homeRootController", BuildHome(canvas));

            var recommend = Panel<RecommendRootController>(canvas, "RecommendScreen", "BackButton.OnCloseButtnClick");
            var recommendList = Scene.Child(recommend.gameObject, "RecommendList").AddComponent<RecommendScrollView>();
            Scene.Set(recommendList, "elementPrefab", Item<RecommendScrollViewElement>("RecommendApp"));
            Scene.Set(recommend, "recommendScrollView", recommendList);
            Scene.Set(sceneData, "recommendRootController", recommend);

            var levelSelect = Panel<LevelSelectRootController>(canvas, "LevelSelectScreen", "BackButton.OnCloseButtonClick");
            Scene.Set(levelSelect, "levelListItemPrefab", Item<LevelSelectButtonController>("LevelButton"));
            Scene.Set(sceneData, "levelSelectRootController", levelSelect);

            var stageSelect = Panel<StageSelectRootController>(canvas, "StageSelectScreen", "BackButton.OnCloseButtonClick");
            Scene.Set(stageSelect, "stageListItemPrefab", Item<StageSelectButtonController>("StageButton"));
            Scene.Set(sceneData, "stageSelectRootController", stageSelect);

            Scene.Set(sceneData, "gameRootController", BuildGame(canvas));
            var shield = Scene.Image(canvas, "Shield", CanvasWidth, CanvasHeight).gameObject;
            shield.SetActive(false);
            Scene.Set(sceneData, "shieldObject", shield);

            // The shop sits over the dialogs, as the result dialog stays open under a shop opened
            // from it; the topmost dialogs (errors, rewards) come over the shop.
            var dialogs = BuildDialogs(canvas);
            Scene.Set(sceneData, "dialogManager", dialogs);
            var shop = Panel<ShopRootController>(canvas, "ShopScreen", "BackButton.OnCloseClick", "RestoreButton.OnRestoreClick");
            var shopList = Scene.Child(shop.gameObject, "ShopList").AddComponent<ShopScrollViewController>();
            Scene.Set(shopList, "rowPrefab", Prefab("ShopRow"));
            Scene.Set(shopList, "itemPrefab", Item<ShopItemButtonController>("ShopItem"));
            Scene.Set(shop, "scroll", shopList);
            Scene.Set(sceneData, "shopRootController", shop);
            Scene.Set(dialogs, "dialogRootTopMost", Scene.Child(canvas, "DialogsTopMost", 0, 0, CanvasWidth, CanvasHeight).transform);

            var effect = Prefab("PointEffect");
            effect.AddComponent<PointEffect>();
            Scene.Set(sceneData, "PointEffectPrefab", NoRaycast(effect));

            var particle = new GameObject("Particle");
            particle.AddComponent<SpriteRenderer>();
            particle.AddComponent<Rigidbody2D>();
            Scene.Set(Scene.Child(canvas, "Particles").AddComponent<Particle2DFactory>(), "particlePrefab", particle.AddComponent<Particle2D>());
            return canvas;
        }

        /// <summary>
        /// A list item prefab: a button wired to its controller's OnClick.
        /// </summary>
        private static GameObject Item<T>(string name) where T : Component
        {
            var item = Scene.Button<T>(null, name).gameObject;
            prefabs.Add(item);
            return item;
        }

        private static HomeRootController BuildHome(GameObject canvas)
        {
            var home = Panel<HomeRootController>(canvas, "HomeScreen", "StartButton.OnStartClick");
            var screen = home.gameObject;
            screen.SetActive(true);
            Scene.Child(screen, "HomeAnimationImage").AddComponent<HomeAnimationImageController>().speed = 1f;
            var daily = Scene.Child(screen, "DailyBonus").AddComponent<DailyBonusButtonController>();
            Scene.Set(daily, "On", Scene.Button(daily.gameObject, "DailyBonusButton"));
            var off = Scene.Button(daily.gameObject, "DailyBonusWaitButton", withSE: false);
            Scene.Set(daily, "Off", off);
            Scene.Set(daily, "OffText", Scene.Text(off.gameObject, "TimeText"));
            Scene.Button(screen, "SoundButton", home, "OnSoundButtonClick", withSE: false);
            Scene.Button(screen, "RankingButton", home, "OnRankingButtonClick");
            Scene.Button(screen, "AchievementButton", home, "OnAchivementButtonClick");
            Scene.Button(screen, "ShareButton", home, "OnShareButtonClick");
            Scene.Button(screen, "ShopButton", home, "OnShopButtonClick");
            Scene.Set(home, "recommendAppsButton", Scene.Button<RecommendAppsButtonController>(screen, "RecommendButton"));
            return home;
        }

        /// <summary>
        /// A root of the board, scaled up to about 100 canvas units per step of the stage grid.
        /// </summary>
        private static GameObject BoardRoot(GameObject screen, string name)
        {
            var root = Scene.Child(screen, name);
            root.AddComponent<GameAreaAdjustController>().scale = 100;
            return root;
        }

        private static GameRootController BuildGame(GameObject canvas)
        {
            var game = Panel<GameRootController>(canvas, "GameScreen");
            var screen = game.gameObject;

            // Header at the top and the buttons bar at the bottom, clear of the board (grid y -3..3).
            var header = Scene.Child(screen, "Header", 0, CanvasHeight / 2 - 80, CanvasWidth, 160);
            Scene.Set(game, "headerBGImage", header.AddComponent<RawImage>());
            Scene.Set(game, "clearHeaderBGImage", Scene.Image(header, "ClearHeaderImage"));
            Scene.Set(game, "levelNumberText", Scene.Text(header, "LevelNumberText"));
            Scene.Set(game, "stageNumberText", Scene.Text(header, "StageNumberText"));
            Scene.Button(header, "PauseButton", game, "OnPasueClick", 280, 0);

            var bar = Scene.Child(screen, "ButtonsBar", 0, -CanvasHeight / 2 + 80, CanvasWidth, 160);
            Scene.Set(game, "buttonsBGImage", bar.AddComponent<Image>());
            Scene.Button(bar, "UndoButton", game, "OnBackClick", -220, 0);
            Scene.Button(bar, "ResetButton", game, "Reset", 0, 0);
            var hint = Scene.Button<HintButtonController>(bar, "HintButton", 220, 0, withSE: false);
            var dot = Scene.Child(hint.gameObject, "HintDot").AddComponent<FlashAndFadeDotEffect>();
            Scene.Set(dot, "fadeInTime", 0.1f);
            Scene.Set(dot, "fadeOutTime", 0.4f);
            Scene.Set(hint, "dotEffect", dot);

            game.linesRootObject = BoardRoot(screen, "LinesRoot");
            Scene.Set(game, "orderAdjuster", game.linesRootObject.AddComponent<OrderAdjuster>());
            var drawLine = BoardRoot(screen, "DrawLineRoot");
            Scene.Set(game, "drawLineImage", Scene.Image(drawLine, "DrawLineImage"));
            NoRaycast(drawLine);
            Scene.Set(game, "currentPointRoot", BoardRoot(screen, "CurrentPointRoot").transform);
            game.pointsRootObject = BoardRoot(screen, "PointsRoot");

            var currentPoint = Prefab("CurrentPoint");
            currentPoint.AddComponent<CurrentPoint>();
            Scene.Set(game, "currentPointPrefab", NoRaycast(currentPoint));

            game.pointPrefab = Prefab("Point", 0.6f, 0.6f);
            Scene.Set(game.pointPrefab.AddComponent<PointController>(), "pointImage", Scene.Image(game.pointPrefab, "PointImage", 0.6f, 0.6f));
            game.normalLinePrefab = LinePrefab("NormalLine");
            game.onewayLinePrefab = LinePrefab("OneWayLine");
            game.twiceLinePrefab = LinePrefab("TwiceLine");
            game.flashPrefab = Prefab("Flash");
            game.flashPrefab.AddComponent<Image>();
            return game;
        }

        private static GameObject LinePrefab(string name)
        {
            var line = Prefab(name);
            line.AddComponent<LineController>();
            return NoRaycast(line);
        }

        /// <summary>
        /// Decoration that lets taps through to what is under it, as the points under effects.
        /// </summary>
        private static GameObject NoRaycast(GameObject go)
        {
            AutoWire.Fill(go);
            foreach (var graphic in go.GetComponentsInChildren<Graphic>(true))
            {
                graphic.raycastTarget = false;
            }
            return go;
        }

        private static DialogManager BuildDialogs(GameObject canvas)
        {
            var manager = Scene.Child(canvas, "Dialogs", 0, 0, CanvasWidth, CanvasHeight).AddComponent<DialogManager>();
            Scene.Set(manager, "infoDialogPrefab", Panel<InfoDialogController>(null, "InfoDialog", "OKButton.OnClick").gameObject);

            var locked = Panel<LockedDialogController>(null, "LockedDialog", "PurchaseButton.OnPurchaseClick", "ReviewButton.OnReviewButtonClick", "CancelButton.OnCancelButtonClick");
            var purchase = locked.GetComponentsInChildren<Button>(true)[0].gameObject.AddComponent<LockedDialogPurchaseButton>();
            Scene.Set(purchase, "tintChangeImageList", new List<Image> { purchase.GetComponent<Image>() });
            Scene.Set(purchase, "price", Scene.Text(purchase.gameObject, "PriceText"));
            Scene.Set(locked, "purchaseButton", purchase);
            Scene.Set(manager, "lockedDialogPrefab", locked.gameObject);

            Scene.Set(manager, "movieDialogPrefab", Scene.Image(null, "MovieDialog", CanvasWidth, CanvasHeight).gameObject);
            // The clear and daily bonus dialogs' handlers come from the dialogs themselves at run time.
            Scene.Set(manager, "clearDialogPrefab", Panel<ClearDialogController>(null, "ClearDialog", "ReviewButton", "CancelButton").gameObject);
            Scene.Set(manager, "pauseDialogPrefab", Panel<PauseDialogController>(null, "PauseDialog",
                "ResumeButton.OnResumeButtonClick", "StageSelectButton.OnStageSelectButtonClick", "HomeButton.OnHomeButtonClick").gameObject);
            Scene.Set(manager, "resultNoAdDialogPrefab", ResultDialog("ResultDialog"));
            var resultAd = ResultDialog("ResultAdDialog");
            Scene.Child(resultAd, "RectangleAdSpace");
            Scene.Set(manager, "resultRectangleAdDialog", resultAd);
            Scene.Set(manager, "dailyBonusDialog", Panel<DailyBonusDialogController>(null, "DailyBonusDialog", "OKButton").gameObject);
            Scene.Set(manager, "tutorialDialog", Panel<TutorialDialogController>(null, "TutorialDialog", "OKButton.OnOkButtonClick").gameObject);
            Scene.Set(manager, "tutorialOneWayDialog", Panel<TutorialDialogController>(null, "TutorialOneWayDialog", "OKButton.OnOkButtonClick").gameObject);
            Scene.Set(manager, "tutotialMultiWayDialog", Panel<TutorialDialogController>(null, "TutorialMultiLineDialog", "OKButton.OnOkButtonClick").gameObject);
            return manager;
        }

        private static GameObject ResultDialog(string name)
        {
            var result = Panel<ResultDialogController>(null, name, "NextButton.OnNextClick", "HomeButton.OnHomeClick", "ShopButton.OnShopClick", "ShareButton.OnShareClick");
            Scene.Set(result, "buttons", result.GetComponentsInChildren<Button>(true));
            return result.gameObject;
        }
    }
}
