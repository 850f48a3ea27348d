// Scene 9, the basketball mini-game: MiniGameManager, the blurred camera, the ball on its stand, the moving basket
// with its trigger, the walls, and the HUD with the start, pause, finish and countdown windows.
// One world unit is one screen unit: a drag of (0, -2) lifts the ball to the hoop's height 5 units ahead.
using Basketball;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static Host.SceneKit;

namespace Host
{
    public static partial class Scenes
    {
        static partial void Basketball()
        {
            Transform canvas = Common(), windows = Windows(canvas);
            // The camera is found by name, and both the blur effect and the CameraController go on
            // that one object.
            GameObject camera = GameObject.Find("Main Camera");
            Add<BlurOptimized>(camera);
            var cameraController = Add<CameraController>(camera);

            // The ball rests on a stand that is not tagged Environment; walls and floor are.
            var ball = Obj("Ball");
            // At half scale the ball is half a unit wide, which is the same width as the top of
            // its 1 by 0.5 by 1 stand.
            ball.transform.localScale = Vector3.one * 0.5f;
            Add<BoxCollider>(ball);
            Add<Rigidbody>(ball);
            // BallZBruffer gets two ranges, -1 to 4.5 and 4.5 to 5.5, plus a camera of its own on
            // a separate BallCamera object.
            Add<BallZBruffer>(ball, "range1", new Vector2(-1f, 4.5f), "range2", new Vector2(4.5f, 5.5f),
                "cam", Add<Camera>(Obj("BallCamera")));
            // The stand's top face is at y = -0.25. It gets a null tag, so it is left untagged.
            CourtBox("BallStand", new Vector3(0f, -0.5f, 0f), new Vector3(1f, 0.5f, 1f), null);
            // The floor's top face is at y = -2.5. The side walls at x = ±7 leave 13 units between
            // their inner faces, and the back wall's inner face is at z = 9.
            CourtBox("Floor", new Vector3(0f, -3f, 5f), new Vector3(20f, 1f, 20f), "Environment");
            CourtBox("WallLeft", new Vector3(-7f, 5f, 5f), new Vector3(1f, 20f, 20f), "Environment");
            CourtBox("WallRight", new Vector3(7f, 5f, 5f), new Vector3(1f, 20f, 20f), "Environment");
            CourtBox("WallBack", new Vector3(0f, 5f, 9.5f), new Vector3(20f, 20f, 1f), "Environment");

            // The hoop's trigger is the ring: a throw scores when the moving basket is over the ball's path.
            var basket = Obj("Basket");
            var wood = Obj("WoodBasket", basket.transform);
            // The board sits at y = 4.9 and z = 5, which is the hoop's height and distance
            // described in the file header.
            wood.transform.localPosition = new Vector3(0f, 4.9f, 5f);
            var hoop = Obj("Hoop", wood.transform);
            hoop.transform.localScale = new Vector3(1f, 1f, 1f);
            // As a trigger, the ring reports the ball passing through instead of stopping it. That
            // report goes to the TriggerBasket on the hoop.
            Add<BoxCollider>(hoop).isTrigger = true;

            // The HUD is up for the whole round; nothing opens it.
            var hud = Obj("MainMenuPanel", windows);
            hud.AddComponent<RENDATIA.RENDATIA_BaseWindow>();
            var clock = Obj("Clock", hud.transform);
            Add<Image>(clock);
            // The clock uses four 1 × 1 sprites named clock_0 to clock_3.
            var sprites = new UnityEngine.Sprite[4];
            for (int i = 0; i < sprites.Length; i++)
                sprites[i] = UnityEngine.Sprite.Create(new Texture2D(1, 1) { name = "clock_" + i }, new Rect(0, 0, 1, 1), Vector2.zero);
            var result = Add<Text>(Obj("ResultText", hud.transform));
            // Hit messages spawn at a point under the Score object.
            var spawn = Obj("PointSpawn", Obj("Score", hud.transform).transform);
            var ballController = Add<BallController>(ball, "resultText", result, "speed", 150f);
            // The HitBallInfo template is built once and handed to BasketController as its prefab.
            GameObject info = Engine.Asset(() =>
            {
                var go = new GameObject("HitBallInfo");
                go.AddComponent<CanvasGroup>();
                Add<HitBallInfo>(go, "messageText", Tmp("Text", go.transform));
                return go;
            });
            var basketController = Add<BasketController>(basket, "ballController", ballController,
                "woodBasketController", Add<WoodBasketController>(wood), "triggerBasket", Add<TriggerBasket>(hoop),
                "pointSpawnInfo", spawn, "HitBallInfoPrefab", info);
            var manager = Add<MiniGameManager>(Obj("MiniGameManager"), "cameraController", cameraController,
                "basketController", basketController, "BallController", ballController);
            // The HUD's pause button calls StopGame, and the pause window's buttons below resume
            // or restart.
            Button("ButtonPause", hud.transform, manager.StopGame);

            var start = Window("StartMenuPanel", windows);
            Button("ButtonStart", start.transform, manager.StartGame);
            var pause = Window("PauseMenuPanel", windows);
            Button("ButtonResume", pause.transform, manager.ResumeGame);
            Button("ButtonRestart", pause.transform, manager.RestartGame);
            var finish = Window("FinishMenuPanel", windows);
            // The pause window and the finish window both have a Restart button calling the same
            // method.
            Button("ButtonRestart", finish.transform, manager.RestartGame);
            Button("ButtonNext", finish.transform, manager.LoadNextLevel);
            var countdown = Window("CountdownPanel", windows);
            var background = Obj("Background", countdown.transform);
            var label = Obj("Label", countdown.transform);
            // The label panel is made here and fetched again with GetComponent for
            // CountdownController below.
            Add<CountdownLabelPanel>(label, "countdownLabel", Add<Text>(label));

            var ui = Obj("UIManager");
            // All the menu controllers share the UIManager object. The HUD's CanvasGroup is handed
            // to MainMenuController.
            Add<UIManager>(ui, "mainMenuController", Add<MainMenuController>(ui, "clock", Add<SpriteProgressBarController>(clock, "sprites", sprites),
                    "canvasGroup", Add<CanvasGroup>(hud)),
                "startMenuController", Add<StartMenuController>(ui), "pauseMenuController", Add<PauseMenuController>(ui),
                "finishMenuController", Add<FinishMenuController>(ui, "pointsText", Tmp("Points", finish.transform),
                    "coinsText", Tmp("Coins", finish.transform), "recordPointsText", Tmp("RecordPoints", finish.transform),
                    "recordCoinsText", Tmp("RecordCoins", finish.transform)),
                "countdownController", Add<CountdownController>(ui, "panel", label.GetComponent<CountdownLabelPanel>(),
                    "backgroundPanel", background, "labelPanel", label));
        }

        /// <summary>A box the ball collides with, tagged or not.</summary>
        static void CourtBox(string name, Vector3 position, Vector3 scale, string tag)
        {
            var go = Obj(name);
            go.transform.position = position;
            go.transform.localScale = scale;
            // A null tag leaves the object's default tag in place.
            if (tag != null) go.tag = tag;
            Add<BoxCollider>(go);
        }
    }
}
