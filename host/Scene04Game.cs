// Scenes 4, 6 and 8, a day in the café of world 1, 2 or 3: the level's managers, the waiter and the dog, five tables
// and the photo zone with their customers, the devices' controllers (their prefabs come from Scene04Devices.cs), the
// bar, the trash bin, the HUD, the object pool and the start, pause, hint and finish windows.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class Scenes
    {
        static partial void Game()
        {
            // The canvas and the windows root are made first, because the HUD, the bar's progress
            // bar and every window hang under them.
            Transform canvas = Common(), windows = Windows(canvas);
            // The EffectsManager is looked up rather than created, and is handed to
            // LevelInitManager below. FindObjectOfType returns null when the scene has none.
            var effects = Object.FindObjectOfType<EffectsManager>();
            Transform cafe = Obj("Cafe").transform;

            // The waiter, walking where the player clicks, and the dog that fetches coins.
            var waiter = Obj("Waiter", cafe);
            waiter.transform.position = new Vector3(500, 0, 250);
            // The waiter walks with a NavMeshAgent at baseSpeed 600, the same speed the dog gets.
            var agent = Add<AgentController>(waiter, "agent", waiter.AddComponent<NavMeshAgent>(), "baseSpeed", 600f);
            var katty = Obj("Katty", cafe);
            // Katty is a separate sprite object. Its "agent" field is the waiter's transform, not
            // the NavMeshAgent. The dog's sprite follows the same pattern with
            // dogObject.transform.
            var character = Add<CharacterSpriteController>(katty, "agent", waiter.transform, "anim", katty.AddComponent<Animator>());
            katty.AddComponent<SpriteRenderer>();
            // The hands sprite goes under Katty, while the KattyInventory that drives it sits
            // under the café.
            var inventory = Hands(katty.transform, cafe);
            var home = Obj("DogHome", cafe);
            home.transform.position = new Vector3(650, 0, 250);
            var dogObject = Obj("Dog", cafe);
            // The dog starts at its home point, 150 units to the right of the waiter.
            dogObject.transform.position = home.transform.position;
            var dogSprite = Obj("DogSprite", cafe);
            var dog = Add<DogController>(dogObject, "nameObject", Dog, "baseSpeed", 600f, "agent", dogObject.AddComponent<NavMeshAgent>(),
                "pointHome", home.transform, "dogSpriteController", Add<DogSpriteController>(dogSprite, "agent", dogObject.transform, "anim", dogSprite.AddComponent<Animator>()));

            // Tables 1..5 and the photo zone, numbered as Levels.txt numbers them.
            var clients = new List<ClientController>();
            var tables = new List<InteractiveObject>();
            var clientTables = new ClientTable[5];
            // The tables sit 150 apart at z = 600, so table 1 is at x = 150 and table 5 at x =
            // 750. The photo place follows at x = 950.
            for (int i = 1; i <= 5; i++)
            {
                var place = Obj($"TablePlace{i:00}", cafe);
                place.transform.position = new Vector3(150 * i, 0, 600);
                var table = Part<ClientTable>($"Table{i:00}", place.transform);
                // Table clients get index 1 to 5 and tag "L". The photo client below gets index 6
                // and tag "P".
                var client = Client<TableClientController>($"Client{i:00}", place, i, "L", table);
                // The link runs both ways. Client sets the client's clientTable, and this line
                // sets the table's ClientController.
                table.ClientController = client;
                // The array is zero-based, so table i is stored at i - 1. SirenUpgradesManager
                // reads it as table01 to table05.
                clientTables[i - 1] = table;
                clients.Add(client);
                tables.Add(table);
            }
            var photo = Obj("PhotoPlace", cafe);
            photo.transform.position = new Vector3(950, 0, 600);
            var zone = Part<PhotoZone>("Photozone", photo.transform);
            Set(zone, "spriteRenderer", zone.GetComponent<SpriteRenderer>());
            var monkey = Obj("Monkey", photo.transform);
            monkey.AddComponent<Animator>();
            var camera = Part<PhotocameraObject>("Photocamera", photo.transform);
            // The camera stands 200 units in front of the photo place, along -z.
            camera.transform.localPosition = new Vector3(0, 0, -200);
            camera.ps = camera.gameObject.AddComponent<ParticleSystem>();
            var photoClient = Client<PhotoZoneClientController>("PhotoClient", photo, 6, "P", zone);
            Set(photoClient, "monkeyController", Add<MonkeyController>(monkey));
            Set(photoClient, "photoCamera", camera);
            Set(photoClient, "photoZone", zone);
            zone.ClientController = photoClient;
            clients.Add(photoClient);
            // Both lists end with the photo entry after the five tables, so clients and tables
            // share the same order.
            tables.Add(zone);

            // The devices: controllers that load the prefab of their upgrade level, the bar and the trash bin.
            var fruitbins = new FruitbinController[3];
            // The controllers sit at x = 100, 200 and 300. Each nameObject, for example
            // "Fruitbin2", is the folder name its prefabs were registered under in
            // Scene04Devices.cs.
            for (int k = 1; k <= 3; k++)
                fruitbins[k - 1] = Controller<FruitbinController>("FruitbinController" + k, cafe, new Vector3(100 * k, 0, 100), "nameObject", "Fruitbin" + k);
            var juicer = Controller<JuicerController>(Juicer, cafe, new Vector3(450, 0, 50), "nameObject", Juicer);
            var points = new GameObject[4];
            // There are four points, one for each blender the largest juicer can have. Each point
            // is tagged ControllerUtil.
            for (int i = 0; i < 4; i++) { points[i] = Obj("PointProgressBar" + (i + 1), juicer.transform); points[i].tag = "ControllerUtil"; }
            Set(juicer, "pointsProgressBar", points);
            // The target is made without a parent so it can be passed to Add as the "Target"
            // field. It is then reparented with worldPositionStays false, which keeps its local
            // values relative to the freezer controller.
            var freezerTarget = Obj("FreezerTarget", null);
            var freezer = Controller<FreezerController>("Freezers", cafe, new Vector3(700, 0, 50), "nameObject", Freezer, "Target", freezerTarget.transform);
            freezerTarget.transform.SetParent(freezer.transform, false);
            freezerTarget.tag = "ControllerUtil";
            var freezerArrow = Obj("TargetArrowPointFreezer", freezer.transform);
            freezerArrow.tag = "ControllerUtil";
            // The two stands are the same controller type. They differ only in nameObject, which
            // matches the Bread1 and Sauces1 prefab folders.
            var bread = Controller<StandController>("BreadStand", cafe, new Vector3(300, 0, 0), "nameObject", Bread);
            var sauceStand = Controller<StandController>("SauceStand", cafe, new Vector3(550, 0, 0), "nameObject", Sauces);
            var firework = Controller<FireworkController>("FireworkController", cafe, new Vector3(950, 0, 300), "nameObject", Firework);
            var bar = Obj("Bar", cafe);
            bar.transform.position = new Vector3(800, 0, 0);
            var plates = new List<BarPlate>();
            var barTrays = new List<TrayObject>();
            // Plate i hands out meat 1000 × i and sits at x = 40 × i, z = 60. Its tray sits in
            // front at z = 0, combines and removes sauce values.
            for (int i = 1; i <= 4; i++)
            {
                var plate = Part<BarPlate>($"Plate{i:00}", bar.transform, "ingredientValue", 1000 * i);
                plate.transform.localPosition = new Vector3(40 * i, 0, 60);
                plates.Add(plate);
                var tray = Tray($"BarTray{i:00}", bar.transform, true, sauces);
                tray.transform.localPosition = new Vector3(40 * i, 0, 0);
                barTrays.Add(tray);
            }
            // The bar's progress bar lives on the canvas rather than in the café and is placed
            // with an offset of 30.
            var barController = Add<BarController>(bar, "barTraies", barTrays, "BarPlates", plates, "progressBar",
                Obj("BarProgressBar", canvas, false).AddComponent<Slider>(), "offsetProgressBar", 30f, "pointArrow", Obj("BarArrowPoint", bar.transform));
            var trash = Part<TrashbinObject>("Trashbin", cafe);
            trash.transform.position = new Vector3(50, 0, 300);

            // Only the values are kept for EnvironmentManager; the keys are not used further in
            // this method.
            var decor = new List<EnvironmentObject>(Decor(cafe).Values);

            // The HUD: day money, goal, piasters, tasks, customers left, pause button and the waiter's hands.
            var hud = Obj("HUD", canvas);
            var money = Tmp("MoneyBar", hud.transform, "$ 0");
            money.transform.position = new Vector3(100, 0, 900);
            money.gameObject.AddComponent<MoneyBar>();
            var status = Obj("PanelStatus", hud.transform);
            // The two task icons are loaded once and shared by the status panel and all three
            // finish windows.
            Sprite taskComplete = Resources.Load<Sprite>("Common/Game/taskComplete"), taskFail = Resources.Load<Sprite>("Common/Game/taskFail");
            Obj("BoxTasks", status.transform);
            var panelStatus = Add<UIPanelStatus>(status, "textTask1", Tmp("Task1", status.transform), "textTask2", Tmp("Task2", status.transform),
                "imageTask1Icon", Obj("Task1Icon", status.transform).AddComponent<Image>(), "imageTask2Icon", Obj("Task2Icon", status.transform).AddComponent<Image>(),
                "colorCompleteTask", Color.green, "colorUncompleteTask", Color.white, "colorFailTask", Color.red,
                "textTargetLevel", Tmp("TargetLevel", status.transform), "textDayNumber", Tmp("DayNumber", status.transform),
                "poofPiastersEffect", status.AddComponent<ParticleSystem>(), "CompleteTask", taskComplete, "FailTask", taskFail);
            var score = Obj("ScoreIcon", hud.transform);
            score.AddComponent<Image>();
            Add<UIScoreIcon>(score, "fillObject", Obj("Fill", score.transform), "backgroundObject", score);
            // The Fill child made above is found again by name to give it its Image.
            score.transform.Find("Fill").gameObject.AddComponent<Image>();
            Obj("TriggerButtonArtifact", hud.transform);
            var arrow = Obj("ArrowTutorial", canvas, false);
            arrow.AddComponent<PulsationArrow>();
            var tutorialButton = Button("TutorialButton", hud.transform).gameObject;
            // The tutorial button starts hidden and is handed to TutorialManager.
            tutorialButton.SetActive(false);
            var items = new List<UIInventoryItem>();
            var hold = Obj("UIInventory", hud.transform);
            // Group n holds n Images, so Items1 has one and Items4 has four, ten in all.
            for (int n = 1; n <= 4; n++)
            {
                var item = Obj("Items" + n, hold.transform);
                var images = new List<Image>();
                for (int j = 1; j <= n; j++) images.Add(Obj("Item" + j, item.transform).AddComponent<Image>());
                items.Add(Add<UIInventoryItem>(item, "images", images));
            }
            Add<UIInventory>(hold, "items", items, "character", katty.transform);
            var achievements = Obj("Achievements", canvas);
            var start = Obj("AchievementStart", achievements.transform).transform as RectTransform;
            var end = Obj("AchievementEnd", achievements.transform).transform as RectTransform;
            // The popup start point is 400 units above the end point.
            start.localPosition = new Vector3(0, 400, 0);

            // The level's managers.
            var managers = Obj("Managers").transform;
            var loop = Add<LevelLoopManager>(Obj("LevelLoopManager", managers), "expertEffects", new[] { Obj("ExpertEffect", managers).AddComponent<ParticleSystem>() });
            Add<InventoryManager>(Obj("InventoryManager", managers));
            Add<OrdersManager>(Obj("OrdersManager", managers));
            var ui = Add<UIManagerGame>(Obj("UIManagerGame", managers), "MoneyBar", money.transform, "UIPanelStatus", panelStatus);
            // These are the eleven objects UpgradesManager is given: the bar, juicer, freezers,
            // three fruit bins, two stands, firework, dog and inventory.
            Add<UpgradesManager>(Obj("UpgradesManager", managers), "upgradeObjects", new List<MonoBehaviour> { barController, juicer, freezer,
                fruitbins[0], fruitbins[1], fruitbins[2], bread, sauceStand, firework, dog, inventory });
            Add<EnvironmentManager>(Obj("EnvironmentManager", managers), "environmentObjects", decor);
            var customers = Add<CustomerManager>(Obj("CustomerManager", managers), "clients", clients);
            Add<BonusTaskManager>(Obj("BonusTaskManager", managers));
            Add<AchievementManager>(Obj("AchievementManager", managers), "parent", achievements, "pointStart", start, "pointEnd", end);
            var tutorials = Add<TutorialManager>(Obj("TutorialManager", managers), "ArrowTutorial", arrow, "TutorialButton", tutorialButton);
            // The listener passes the button itself into StopTutorialsImplementation.
            tutorialButton.GetComponent<Button>().onClick.AddListener(() => tutorials.StopTutorialsImplementation(tutorialButton));
            Add<ClocksController>(Obj("ClocksController", managers), "countClientsText", Tmp("CustomersLeft", hud.transform));
            Add<QueueManager>(Obj("QueueManager", managers), "agentController", agent);
            Add<TablesManager>(Obj("TablesManager", managers), "tables", tables);
            Add<ComboManager>(Obj("ComboManager", managers));
            Add<SirenUpgradesManager>(Obj("SirenUpgradesManager", managers), "breadStand", bread, "bar", barController,
                "table01", clientTables[0], "table02", clientTables[1], "table03", clientTables[2], "table04", clientTables[3], "table05", clientTables[4],
                "fruitbin1", fruitbins[0], "fruitbin2", fruitbins[1], "fruitbin3", fruitbins[2], "saucesStand", sauceStand);
            // The pool gets its template array from PoolItems, whose index layout is given there,
            // plus a single UI template, the achievement popup.
            Add<ObjectPool>(Obj("ObjectPool", managers), "items", PoolItems(), "uiItems", new[] { Engine.Asset(AchievementPopUp) });
            // LevelInitManager is created before the finish windows because their Replay, Continue
            // and main-menu buttons call its methods. The effects reference may be null, as noted
            // at the lookup.
            var level = Add<LevelInitManager>(Obj("LevelInitManager", managers), "levelLoopManager", loop, "effectsManager", effects,
                "customerManager", customers, "DogController", dog, "CharacterSpriteController", character);
            Add<UIPiasters>(Obj("Piasters", hud.transform), "text", Tmp("PiastersText", hud.transform));
            // Pause and the pause window's callback both pass true, to ui.Pause and ui.Unpause.
            Button("ButtonPause", hud.transform, () => ui.Pause(true));

            // The windows.
            var startWindow = Window("PanelStart", windows);
            var panelStart = Add<UIPanelStart>(startWindow, "titleText", Tmp("Title", startWindow.transform), "goalText", Tmp("Goal", startWindow.transform),
                "expertText", Tmp("Expert", startWindow.transform), "textTaskTitle", Tmp("TasksTitle", startWindow.transform, "Tasks"),
                "textTask1", Tmp("Task1", startWindow.transform), "textTask2", Tmp("Task2", startWindow.transform));
            Button("ButtonStart", startWindow.transform, panelStart.StartLevel);
            PauseWindow(windows, () => ui.Unpause(true));
            MessageBox(windows);
            SettingsWindow(windows);
            HintWindow(windows, tutorials);
            // The three finish windows share one layout. Only the fail window leaves out the
            // Continue button.
            foreach (string name in new[] { "PanelFinishExpert", "PanelFinishGoal", "PanelFinishFail" })
            {
                var finish = Window(name, windows);
                Add<UIPanelFinish>(finish, "textScore", Tmp("Score", finish.transform), "textTaskTitle", Tmp("TasksTitle", finish.transform, "Tasks"),
                    "textTask1", Tmp("Task1", finish.transform), "textTask2", Tmp("Task2", finish.transform),
                    "imageTask1Icon", Obj("Task1Icon", finish.transform).AddComponent<Image>(), "imageTask2Icon", Obj("Task2Icon", finish.transform).AddComponent<Image>(),
                    "TaskCompleteIcon", taskComplete, "TaskFailIcon", taskFail);
                Button("ButtonReplay", finish.transform, level.Replay);
                if (name != "PanelFinishFail") Button("ButtonContinue", finish.transform, level.Continue);
                Button("ButtonMainMenu", finish.transform, level.OpenMainMenu);
            }
        }

        /// <summary>A device controller at its place in the café.</summary>
        static T Controller<T>(string name, Transform parent, Vector3 position, params object[] fields) where T : MonoBehaviour
        {
            var go = Obj(name, parent);
            // The position is set in world space after the object is parented.
            go.transform.position = position;
            return Add<T>(go, fields);
        }

        /// <summary>A customer's place: animator, sprite and angry puff, mood meter, bubble, coin and tip points.</summary>
        static T Client<T>(string name, GameObject place, int index, string tag, InteractiveObject table) where T : ClientController
        {
            var go = Obj(name, place.transform);
            // The customer stands 50 units from its place, along +z.
            go.transform.localPosition = new Vector3(0, 0, 50);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<ParticleSystem>();
            var meterObject = Obj("MoodMeter", go.transform);
            var particles = Obj("MoodParticles", meterObject.transform);
            particles.AddComponent<ParticleSystem>();
            particles.AddComponent<ParticleSystemRenderer>();
            // The MoodMeter gets ten empty sprite slots, and its particle controller sits on the
            // meter's MoodParticles child.
            var meter = Add<MoodMeter>(meterObject, "sprite", meterObject.AddComponent<SpriteRenderer>(), "sprites", new Sprite[10],
                "controller", Add<MoodParticleController>(particles, "moodDownMaterial", new Material(), "moodUpMaterial", new Material()));
            var bubbleObject = Obj("Bubble", go.transform);
            bubbleObject.AddComponent<SpriteRenderer>();
            var cash = Obj("Cash", bubbleObject.transform);
            cash.AddComponent<SpriteRenderer>();
            Obj("Coin", cash.transform).AddComponent<SpriteRenderer>();
            // The bubble gets three order sprites, two extra bubbles, a blink object and the cash
            // object, which holds a Coin child.
            var bubble = Add<BubbleController>(bubbleObject, "orderSprite", SpriteChild("Order", bubbleObject), "secondOrderBubble", SpriteChild("SecondBubble", bubbleObject),
                "secondOrderSprite", SpriteChild("SecondOrder", bubbleObject), "thirdOrderBubble", SpriteChild("ThirdBubble", bubbleObject),
                "thirdOrderSprite", SpriteChild("ThirdOrder", bubbleObject), "blinkBubble", Obj("Blink", bubbleObject.transform), "cashBubble", cash);
            var drop = Obj("PointDrop", go.transform);
            // Dropped items appear at (40, 0, -70), relative to the customer.
            drop.transform.localPosition = new Vector3(40, 0, -70);
            return Add<T>(go, "index", index, "tagTable", tag, "moodMeter", meter, "animator", go.AddComponent<Animator>(), "bubble", bubble,
                "PointDrop", drop, "MainParent", place, "SuccessTipPoint", Obj("SuccessTipPoint", go.transform), "clientTable", table);
        }

        static SpriteRenderer SpriteChild(string name, GameObject parent) => Obj(name, parent.transform).AddComponent<SpriteRenderer>();

        /// <summary>The decor and the tables, by key: EnvironmentObjects whose sprite is World0N/Environment/{level}/{key}.</summary>
        static Dictionary<string, EnvironmentObject> Decor(Transform room)
        {
            // Ten keys are used, each as the object's name suffix and as both KeyName and
            // PrefabName.
            var decor = new Dictionary<string, EnvironmentObject>();
            foreach (string key in new[] { "Floor", "FloorCustomers", "Furniture", "Walls", "Photozone", "Table01", "Table02", "Table03", "Table04", "Table05" })
            {
                var go = Obj("Decor" + key, room);
                go.AddComponent<SpriteRenderer>();
                decor[key] = Add<EnvironmentObject>(go, "KeyName", key, "PrefabName", key);
            }
            return decor;
        }

        /// <summary>The waiter's hands under Katty and the inventory that shows what they hold.</summary>
        static KattyInventory Hands(Transform katty, Transform room)
        {
            var hands = Obj("KattyTrays", katty);
            hands.AddComponent<SpriteRenderer>();
            return Add<KattyInventory>(Obj("KattyInventory", room), "inventoryObject", hands);
        }

        /// <summary>The pool's templates: 0 pointer, 1 coin, 2 coin label, 3 rocket, 4 explosion, 8 tip label (5-7 unused).</summary>
        static GameObject[] PoolItems()
        {
            GameObject pointer = Engine.Asset(() => Add<SpriteRenderer>(new GameObject("Pointer")).gameObject);
            GameObject coin = Engine.Asset(() =>
            {
                var go = new GameObject("Coin");
                go.AddComponent<SpriteRenderer>();
                go.AddComponent<TrailRenderer>();
                go.AddComponent<BoxCollider>();
                // numberUIObject is 2, which is the coin label's index in the array this method
                // returns.
                Add<CoinObject>(go, "speed", 600f, "numberUIObject", 2, "duration", 8f, "xScaleSinusoid", 5f, "yScaleSinusoid", 0.1f, "powerPulsation", 1f);
                return go;
            });
            GameObject label = Engine.Asset(() => FlyingLabel("CoinLabel", true));
            GameObject rocket = Engine.Asset(() => Add<SparkObject>(new GameObject("Rocket"), "timeLife", 1f).gameObject);
            GameObject explosion = Engine.Asset(() =>
            {
                var go = new GameObject("Explosion");
                go.AddComponent<ParticleSystem>();
                Add<DelayUnloadFromPool>(go, "delay", 1f);
                return go;
            });
            GameObject tip = Engine.Asset(() => FlyingLabel("TipLabel", false));
            // Slots 5 to 7 repeat the pointer template only so that the tip label lands at index
            // 8.
            return new[] { pointer, coin, label, rocket, explosion, pointer, pointer, pointer, tip };
        }

        /// <summary>A label that rises and fades: the coin's value (with its icon) or a paid order's price.</summary>
        static GameObject FlyingLabel(string name, bool coin)
        {
            var go = new GameObject(name);
            go.AddComponent<CanvasGroup>();
            // workInStart is false for both labels.
            var flying = Add<UIElementFlying>(go, "workInStart", false);
            var text = Tmp("Text", go.transform);
            // The coin label adds an Image and a UIDropElement that shares the text with the
            // flying component. The tip label only shows a price through UISuccessClientElement.
            if (coin)
            {
                go.AddComponent<Image>();
                Add<UIDropElement>(go, "text", text, "uiElementFlying", flying);
            }
            else Add<UISuccessClientElement>(go, "costText", text);
            return go;
        }

        static GameObject AchievementPopUp()
        {
            var go = new GameObject("UIAchievement");
            // The popup slides in and out at 2000 and uses a hold time of 0.5 and a pool time of
            // 0.1.
            Add<UIAchievment>(go, "canvasGroup", go.AddComponent<CanvasGroup>(), "iconAchievment", go.AddComponent<Image>(), "speedIn", 2000f,
                "speedOut", 2000f, "timeStop", 0.5f, "timePool", 0.1f, "description", Tmp("Description", go.transform));
            return go;
        }
    }
}
