// Scenes 3, 5 and 7, the shop between days: ShopInitManager with a plate per upgrade, the café's devices and decor at
// their upgrade, the artifact shop, the buy, pause, settings, confirm and hint windows, and the shop's tutorials.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds scenes 3, 5 and 7: the managers first, then the café the shop shows, the upgrade
        /// plates, the artifact shop and the windows. Several objects are made before the component
        /// that refers to them.
        /// </summary>
        static partial void Shop()
        {
            Transform canvas = Common(), windows = Windows(canvas);
            Add<LevelLoopManager>(Obj("LevelLoopManager"));
            Add<SirenUpgradesManager>(Obj("SirenUpgradesManager"));
            Add<ObjectPool>(Obj("ObjectPool"));
            Add<UIManagerGame>(Obj("UIManagerGame"));

            var panel = Obj("PanelUpgradeShop", canvas);
            // UIManagerShop is given the shop panel and the day text on it.
            Add<UIManagerShop>(Obj("UIManagerShop"), "PanelUpgradeShop", panel, "textDayNumber", Tmp("TextDay", panel.transform));
            Add<ScoreBar>(Tmp("ScoreBar", panel.transform).gameObject);
            Add<UIPiasters>(Obj("UIPiasters", panel.transform), "text", Tmp("TextPiasters", panel.transform));
            var arrow = Obj("ArrowTutorial", canvas, false);
            Add<PulsationArrow>(arrow);
            var tutorials = Add<TutorialManager>(Obj("TutorialManager"), "ArrowTutorial", arrow);
            // The listener passes the button's own object to StopTutorialsImplementation. The
            // button is also stored in TutorialButton and hidden, so Find cannot reach it until it
            // is shown again.
            var skip = Button("TutorialButton", panel.transform);
            skip.onClick.AddListener(() => tutorials.StopTutorialsImplementation(skip.gameObject));
            tutorials.TutorialButton = skip.gameObject;
            skip.gameObject.SetActive(false);
            Button("ButtonTurnOffTips", panel.transform, tutorials.TurnOffTutorials);
            // UIManagerShop.I is read when the button is clicked, not when the scene is built.
            Button("ButtonPause", panel.transform, () => UIManagerShop.I.Pause(true));

            // The café as the shop shows it: decor and tables (sprites by upgrade) and the devices (prefabs by upgrade).
            var room = Obj("Cafe").transform;
            // Decor returns the décor keyed by name, e.g. "Floor" and "Table01". All of its values
            // go to EnvironmentManager.
            var environment = Decor(room);
            var clients = new List<ClientController>();
            var places = new GameObject[5];
            // {i:00} gives two digits, so TablePlace01 to TablePlace05 each hold one client. The
            // client's index is 1-based and its MainParent is its place.
            for (int i = 1; i <= 5; i++)
            {
                places[i - 1] = Obj($"TablePlace{i:00}", room);
                var client = Obj($"Client{i:00}", places[i - 1].transform);
                clients.Add(Add<TableClientController>(client, "index", i, "moodMeter", Add<MoodMeter>(Obj("MoodMeter", client.transform)), "MainParent", places[i - 1]));
            }
            Add<CustomerManager>(Obj("CustomerManager"), "clients", clients);
            Add<EnvironmentManager>(Obj("EnvironmentManager"), "environmentObjects", new List<EnvironmentObject>(environment.Values));

            // Four bar trays, BarTray01 to BarTray04, each with its own sprite and an Ingredient
            // child sprite. The bar starts with an empty plate list.
            var trays = new List<TrayObject>();
            var barObject = Obj("Bar", room);
            for (int i = 1; i <= 4; i++)
            {
                var tray = Obj($"BarTray{i:00}", barObject.transform);
                tray.AddComponent<SpriteRenderer>();
                trays.Add(Add<TrayObject>(tray, "ingredientSprite", Obj("Ingredient", tray.transform).AddComponent<SpriteRenderer>()));
            }
            var bar = Add<BarController>(barObject, "barTraies", trays, "BarPlates", new List<BarPlate>());
            var juicer = Add<JuicerController>(Obj("JuicerController", room), "nameObject", Juicer);
            var freezer = Add<FreezerController>(Obj("FreezerController", room), "nameObject", Freezer);
            var fruitbins = new MonoBehaviour[3];
            // The fruit bins are named Fruitbin1 to Fruitbin3, the same strings used as plate keys
            // below.
            for (int i = 0; i < 3; i++) fruitbins[i] = Add<FruitbinController>(Obj("FruitbinController" + (i + 1), room), "nameObject", "Fruitbin" + (i + 1));
            var bread = Add<StandController>(Obj("BreadStand", room), "nameObject", Bread);
            var sauces = Add<StandController>(Obj("SauceStand", room), "nameObject", Sauces);
            var firework = Add<FireworkController>(Obj("FireworkController", room), "nameObject", Firework);
            var katty = Hands(Obj("Katty", room).transform, room);
            // Ten upgradable objects in this order: bar, juicer, freezer, three fruit bins, bread,
            // sauces, firework and the hands object.
            Add<UpgradesManager>(Obj("UpgradesManager"), "upgradeObjects",
                new List<MonoBehaviour> { bar, juicer, freezer, fruitbins[0], fruitbins[1], fruitbins[2], bread, sauces, firework, katty });

            // The plates, one parent per object: buying one upgrade of an object hides the object's other plates.
            var plates = Obj("Plates", room).transform;
            var parents = new List<PlateUpgradeParent>();
            // Each décor plate uses the décor key both as its name and as its upgrade key.
            foreach (string key in new[] { "Floor", "FloorCustomers", "Furniture", "Walls", "Photozone" })
                parents.Add(ShopPlates(key, plates, (key, environment[key], null, null, 0)));
            // "Table0" + i gives Table01 to Table05 for i up to 9. Each table plate is given its
            // table place as the object that must be shown.
            for (int i = 1; i <= 5; i++) parents.Add(ShopPlates("Table0" + i, plates, ("Table0" + i, environment["Table0" + i], places[i - 1], null, 0)));
            for (int i = 1; i <= 3; i++) parents.Add(ShopPlates("Fruitbin" + i, plates, ("Fruitbin" + i, fruitbins[i - 1], null, null, 0)));
            parents.Add(ShopPlates("Sauces", plates, ("Sauces1", sauces, null, null, 0)));
            parents.Add(ShopPlates("Bread", plates, ("Bread1", bread, null, null, 0)));
            // Objects with two upgrades get two plates under one parent, e.g. PlatesJuicer holds
            // UpgradeJuicerBlenders and UpgradeJuicerTraies.
            parents.Add(ShopPlates("Juicer", plates, ("JuicerBlenders", juicer, null, null, 0), ("JuicerTraies", juicer, null, null, 0)));
            parents.Add(ShopPlates("Bar", plates, ("Bar1Speed", bar, null, null, 0), ("Bar1TraiesNum", bar, null, null, 0)));
            // Only the freezer plates name a deciding controller, the freezer itself.
            parents.Add(ShopPlates("Freezer", plates, ("Freezer1", freezer, null, freezer, 0), ("Freezer2", freezer, null, freezer, 0)));
            parents.Add(ShopPlates("Firework", plates, ("Firework1", firework, null, null, 0)));
            // InventoryCapacity has lowest level 2; every other plate has 0.
            parents.Add(ShopPlates("Inventory", plates, ("InventoryCapacity", katty, null, null, 2)));
            var shop = Add<ShopInitManager>(Obj("ShopInitManager"), "plateUpgradeParents", parents.ToArray());
            Button("ButtonStart", panel.transform, shop.UIStartLevel);

            // The artifact shop.
            var artifactShop = Obj("ArtifactShop", canvas, false);
            var cloud = Add<Image>(Obj("CloudDescription", artifactShop.transform, false));
            var manager = Add<ArtifactManager>(Obj("ArtifactManager"), "artifactShop", artifactShop, "CloudDescription", cloud,
                "textDescription", Tmp("TextDescription", cloud.transform));
            // The open button is stored in the manager and given a TriggerButtonArtifact child.
            var open = Button("ButtonArtifact", panel.transform, manager.OpenArtifactShop);
            Set(manager, "artifactShopButton", open);
            Obj("TriggerButtonArtifact", open.transform);
            Button("ArtifactOk", artifactShop.transform, manager.HideArtifactShop);
            // Parallel arrays: keys[i] is the artifact key of the object names[i].
            string[] keys = { "speedwaiter", "startmood", "timewait", "firework", "speeddog" };
            string[] names = { "SpeedWaiter", "StartMood", "TimeWait", "Firework", "SpeedDog" };
            var artifacts = new UIArtifact[5];
            for (int i = 0; i < 5; i++)
            {
                var go = Obj(names[i], artifactShop.transform);
                var locked = Add<Image>(Obj("Lock", go.transform));
                Tmp("Text", locked.transform);
                artifacts[i] = Add<UIArtifact>(go, "textCost", Tmp("Cost", go.transform), "imageCost", Add<Image>(Obj("ImageCost", go.transform)),
                    "spriteAvailable", Resources.Load<Sprite>("Common/Game/plateAvailable"), "spriteUnavailable", Resources.Load<Sprite>("Common/Game/plateUnavailable"),
                    "plateUpgrade", Add<Image>(Obj("Plate", go.transform)), "artifactImage", Add<Image>(Obj("Artifact", go.transform)),
                    "lockImage", locked, "levelUnlock", 7 + 3 * i, "ID", i + 1, "keyArtifact", keys[i]);
                // Clicking an artifact object calls its Buy.
                go.AddComponent<Button>().onClick.AddListener(artifacts[i].Buy);
            }
            Set(manager, "uiArtifacts", artifacts);

            // The windows.
            var buy = Window("PanelBuy", windows);
            var buyPanel = Add<UIPanelBuy>(buy, "textNameUpgrade", Tmp("Name", buy.transform), "textDescUpgrade", Tmp("Description", buy.transform),
                "textCostUpgrade", Tmp("Cost", buy.transform), "SkillMeterProgressBar", ShopSkillMeter(buy.transform));
            // The buttons array holds accept first, then refuse.
            Set(buyPanel, "Buttons", new[] { Button("AcceptBuy", buy.transform, buyPanel.AcceptButton).gameObject, Button("Refuse", buy.transform, buyPanel.RefuseButton).gameObject });
            // The same layout as PanelBuy, but without a cost text.
            var buyArtifact = Window("PanelBuyArtifact", windows);
            var artifactPanel = Add<UIPanelBuyArtifact>(buyArtifact, "textNameUpgrade", Tmp("Name", buyArtifact.transform),
                "textDescUpgrade", Tmp("Description", buyArtifact.transform), "SkillMeterProgressBar", ShopSkillMeter(buyArtifact.transform));
            Set(artifactPanel, "Buttons", new[] { Button("AcceptBuy", buyArtifact.transform, artifactPanel.AcceptButton).gameObject,
                Button("Refuse", buyArtifact.transform, artifactPanel.RefuseButton).gameObject });
            // Resume calls Unpause(true), the counterpart of the Pause(true) on the pause button.
            PauseWindow(windows, () => UIManagerShop.I.Unpause(true));
            SettingsWindow(windows);
            MessageBox(windows);
            HintWindow(windows, tutorials);
        }

        /// <summary>
        /// Registers the two tutorial prefabs by resource path. Each factory call makes a new
        /// object carrying the tutorial component.
        /// </summary>
        static partial void ShopPrefabs()
        {
            Engine.RegisterPrefab("TutorialImplementations/TutorialImplementShop", () => Add<TutorialImplementationShop>(new GameObject("TutorialImplementShop")).gameObject);
            Engine.RegisterPrefab("TutorialImplementations/TutorialImplementCollection", () => Add<TutorialImplementationCollection>(new GameObject("TutorialImplementCollection")).gameObject);
        }

        /// <summary>A PlateUpgradeParent with a plate (sprite, collider, panel point) for each upgrade key of one object:
        /// (key, the object it changes, the object that must be shown, the controller that decides, the lowest level).</summary>
        static PlateUpgradeParent ShopPlates(string name, Transform plates, params (string key, MonoBehaviour target, GameObject parent, ObjectController controller, int min)[] upgrades)
        {
            // One PlatesName object per call, with an "Upgrade"+key child for each tuple. A target
            // that is an EnvironmentObject makes an Environment upgrade; any other target makes an
            // Object upgrade.
            var go = Obj("Plates" + name, plates);
            var parent = go.AddComponent<PlateUpgradeParent>();
            var list = new List<PlateUpgradeObject>();
            foreach (var u in upgrades)
            {
                var plate = Obj("Upgrade" + u.key, go.transform);
                plate.AddComponent<SpriteRenderer>();
                plate.AddComponent<BoxCollider>();
                list.Add(Add<PlateUpgradeObject>(plate, "objectController", u.controller, "parentObject", u.parent,
                    "typeUpgrade", u.target is EnvironmentObject ? PlateUpgradeObject.TypeUpgrade.Environment : PlateUpgradeObject.TypeUpgrade.Object,
                    "ColorPointerEnter", Color.green, "ColorPointerExit", Color.white, "ObjectUpgrades", new[] { u.target },
                    "PointUIPanel", Obj("PointUIPanel", plate.transform), "plateUpgradeParent", parent, "minUpgrade", u.min, "KeyUpgrade", u.key));
            }
            // The array is set after the loop because it needs every plate. Each plate already
            // points back to this parent, so the link goes both ways.
            Set(parent, "plateUpgradeObjects", list.ToArray());
            return parent;
        }

        /// <summary>The skill bar of a buy window: back, value and preview fills and the type icon.</summary>
        static SkillMeterProgressBar ShopSkillMeter(Transform window)
        {
            // Each buy window gets its own bar. The back image sits on the bar object itself; the
            // two fills and the icon are children, and six type icons are loaded by name.
            var go = Obj("SkillMeterProgressBar", window);
            return Add<SkillMeterProgressBar>(go, "backProgressBarImage", Add<Image>(go), "mainProgressBarFillImage", Add<Image>(Obj("Fill", go.transform)),
                "demoProgressBarFillImage", Add<Image>(Obj("DemoFill", go.transform)), "iconType", Add<Image>(Obj("Icon", go.transform)),
                "amountIconSprite", SkillIcon("amount"), "speedIconSprite", SkillIcon("speed"), "timeIconSprite", SkillIcon("time"),
                "tipsIconSprite", SkillIcon("tips"), "moodIconSprite", SkillIcon("mood"), "costIconSprite", SkillIcon("cost"));
        }

        /// <summary>The skill bar's icon for one type of upgrade.</summary>
        static Sprite SkillIcon(string type) => Resources.Load<Sprite>("Common/UI/Sprites/SkillMeter/" + type);
    }
}
