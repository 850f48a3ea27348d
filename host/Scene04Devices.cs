// The café's device prefabs as Resources.Load<GameObject> finds them: for each world and upgrade level the fruit bins,
// the juicer, the freezers, the bread and sauce stands and the firework, and the progress bars they put on the canvas.
// Each clickable part has a child "Target", the spot the waiter walks to.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The devices' folder and prefab names, as the controllers in the game and shop scenes are named.</summary>
        public const string Juicer = "Juicer1", Freezer = "Freezer1", Bread = "Bread1", Sauces = "Sauces1", Firework = "Firework1", Dog = "Dog1";

        /// <summary>
        /// Each entry in these lists is an ingredient code. Fruits are 1 to 3, and juices are 11 to
        /// 13, which is each fruit plus the blender's addedValue of 10. The first four meats are
        /// the bar plates' 1000 to 4000. Every later entry in meats is a plate value plus a sauce
        /// value; for example, 21000 is 1000 + 20000. Every later entry in meatsBread is a plate
        /// value plus a bread pipe value; for example, 302000 is 2000 + 300000.
        /// </summary>
        static readonly List<int> fruits = new List<int> { 1, 2, 3 }, juices = new List<int> { 11, 12, 13 },
            meats = new List<int> { 1000, 2000, 3000, 4000, 11000, 21000, 31000, 12000, 22000, 32000, 13000, 23000, 33000, 14000, 24000, 34000 },
            meatsBread = new List<int> { 1000, 2000, 3000, 4000, 101000, 201000, 301000, 102000, 202000, 302000, 103000, 203000, 303000, 104000, 204000, 304000 },
            sauces = new List<int> { 10000, 20000, 30000 };

        /// <summary>
        /// Registers a builder for each device prefab in each of the three worlds. Per world that
        /// is 6 fruit bins, 2 bread stands, 2 sauce stands, 24 juicers, 6 freezer sets and 3
        /// fireworks, or 43 in all. The three canvas progress bars are added once after the loop.
        /// </summary>
        static partial void GamePrefabs()
        {
            for (int world = 1; world <= 3; world++)
            {
                for (int level = 1; level <= 2; level++)
                {
                    // The copy matters because a C# for-loop variable is one variable shared by
                    // every iteration. If the lambda captured level directly, any later call would
                    // see the value it has after the loop, which is 3.
                    int l = level;
                    for (int k = 1; k <= 3; k++)
                    {
                        // The copy gives each lambda its own bin number, for the same reason as l
                        // above.
                        int kind = k;
                        // For world 2, k = 3 and l = 1, the path is
                        // World02/Objects/Fruitbin3/Prefabs/Fruitbin3_1.
                        Device(world, "Fruitbin" + k, "Fruitbin" + k + "_" + l, () => Fruitbin(kind, l));
                    }
                    Device(world, Bread, Bread + "_" + l, () => Stand(Bread + "_" + l, true));
                    Device(world, Sauces, Sauces + "_" + l, () => Stand(Sauces + "_" + l, false));
                }
                // The key digits are the blender count and then the tray count. Only 0/0 is
                // skipped, because trays start at 1 when there are no blenders. That gives 4 + 4 ×
                // 5 = 24 juicers; for example, 2 blenders and 0 trays gives Juicer1_20.
                for (int blenders = 0; blenders <= 4; blenders++)
                    for (int trays = blenders == 0 ? 1 : 0; trays <= 4; trays++)
                    {
                        int b = blenders, t = trays;
                        Device(world, Juicer, $"{Juicer}_{b}{t}", () => JuicerPrefab(b, t));
                    }
                // The first digit is the first freezer's level and the second digit is the second
                // freezer's level. A 0 in the second place means there is only one freezer.
                foreach (string key in new[] { "10", "20", "11", "12", "21", "22" })
                {
                    string k = key;
                    Device(world, Freezer, Freezer + "_" + k, () => FreezerPrefab(k));
                }
                for (int level = 1; level <= 3; level++)
                {
                    int l = level;
                    Device(world, Firework, Firework + "_" + l, () => FireworkPrefab(l));
                }
            }
            // These three bars sit under Common rather than a world folder, so they are registered
            // once for all worlds.
            Engine.RegisterPrefab("Common/UI/Prefabs/BlenderProgressBar", () => Add<Slider>(new GameObject("BlenderProgressBar")).gameObject);
            Engine.RegisterPrefab("Common/UI/Prefabs/FreezerProgressBar", () =>
            {
                var go = new GameObject("FreezerProgressBar");
                Add<SpriteProgressBarController>(go, "sprites", new Sprite[1]);
                go.AddComponent<Image>();
                Obj("Icon", go.transform).AddComponent<Image>();
                return go;
            });
            Engine.RegisterPrefab("Common/UI/Prefabs/FireworkProgressBar", () =>
            {
                var go = new GameObject("FireworkProgressBar");
                go.AddComponent<Image>();
                Obj("Fill", go.transform).AddComponent<Image>();
                return go;
            });
        }

        /// <summary>
        /// The :00 format pads the world number to two digits, so world 1 becomes World01.
        /// </summary>
        static void Device(int world, string folder, string prefab, Func<GameObject> build) =>
            Engine.RegisterPrefab($"World{world:00}/Objects/{folder}/Prefabs/{prefab}", build);

        /// <summary>A clickable part: its sprite, animator and the waiter's spot.</summary>
        static T Part<T>(string name, Transform parent, params object[] fields) where T : InteractiveObject
        {
            // Every clickable part is a new child with a renderer, an animator and a collider.
            var go = Obj(name, parent);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Animator>();
            go.AddComponent<BoxCollider>();
            // The caller's name/value pairs come first. The initializer then appends the Target
            // child's transform and the part's own name as nameObject.
            var list = new List<object>(fields) { "target", Obj("Target", go.transform).transform, "nameObject", name };
            return Add<T>(go, list.ToArray());
        }

        static GameObject Fruitbin(int kind, int level)
        {
            // The root is only a container named like the prefab. The single clickable child hands
            // out fruit number kind, which is one of the values in fruits.
            var go = new GameObject("Fruitbin" + kind + "_" + level);
            Part<FruitbinObject>("Fruitbin" + kind, go.transform, "ingredientValue", kind, "upgradeValue", level);
            return go;
        }

        static GameObject JuicerPrefab(int blenders, int trays)
        {
            var go = new GameObject($"{Juicer}_{blenders}{trays}");
            var parts = Obj("Blenders", go.transform);
            // Blender i sits at x = 60 × i. Its upgradeValue is the blender count, so all three
            // blenders in Juicer1_3x get 3. It takes a fruit and adds 10; for example, fruit 2
            // becomes juice 12.
            for (int i = 1; i <= blenders; i++)
                Part<BlenderObject>("Blender" + i, parts.transform, "requiredValues", fruits, "addedValue", 10, "spriteId", "Juice",
                    "upgradeValue", blenders).transform.localPosition = new Vector3(60 * i, 0, 0);
            parts = Obj("Trays", go.transform);
            // The trays form a second row at z = -60. They don't combine and get no remove list.
            for (int i = 1; i <= trays; i++)
                Tray("JuicerTray" + i, parts.transform, false, null).transform.localPosition = new Vector3(60 * i, 0, -60);
            return go;
        }

        /// <summary>A tray that shows what lies on it; a bar tray combines its meat with what the waiter holds.</summary>
        static TrayObject Tray(string name, Transform parent, bool combine, List<int> remove)
        {
            var tray = Part<TrayObject>(name, parent, "canCombine", combine, "removeValues", remove);
            // The Ingredient renderer can only be made once Part has returned the tray, because it
            // becomes that tray's child.
            Set(tray, "ingredientSprite", Obj("Ingredient", tray.transform).AddComponent<SpriteRenderer>());
            return tray;
        }

        /// <summary>Freezer1_{F1}{F2}: one freezer carries FreezerObject on its root, two carry it on their children.</summary>
        static GameObject FreezerPrefab(string key)
        {
            var go = new GameObject(Freezer + "_" + key);
            // key[0] - '0' turns a digit character into its number. Key "20" puts one level-2
            // freezer on the root. Key "12" makes Freezer1 at level 1 at x = 0 and Freezer2 at
            // level 2 at x = 80.
            if (key[1] == '0') { FreezerPart(go, key[0] - '0'); return go; }
            for (int i = 0; i < 2; i++)
            {
                var child = Obj("Freezer" + (i + 1), go.transform);
                child.transform.localPosition = new Vector3(80 * i, 0, 0);
                FreezerPart(child, key[i] - '0');
            }
            return go;
        }

        /// <summary>
        /// Part is not used here because the freezer component must go on the given object, not on
        /// a new child.
        /// </summary>
        static void FreezerPart(GameObject go, int level)
        {
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Animator>();
            go.AddComponent<BoxCollider>();
            var ingredient = Obj("Ingredient", go.transform).AddComponent<SpriteRenderer>();
            // Each freezer takes a juice and adds 100; for example, 13 becomes 113. Every freezer
            // gets nameObject "Freezer", whatever its level.
            Add<FreezerObject>(go, "requiredValues", juices, "addedValue", 100, "spriteId", "Ice", "ingredientSprite", ingredient,
                "upgradeValue", level, "pointProgressBar", Obj("PointProgressBar", go.transform), "target", Obj("Target", go.transform).transform,
                "nameObject", "Freezer");
        }

        /// <summary>Bread1_n or Sauces1_n: three pipes with their closed covers; a bread pipe hands out bread or puts it on
        /// the meat held, a sauce pipe pours its sauce on the meat held.</summary>
        static GameObject Stand(string name, bool bread)
        {
            var go = new GameObject(name);
            var pipes = new GameObject[3];
            var closed = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // Bread pipes are named BreadPipe1 to BreadPipe3, and sauce pipes SaucePipe01 to
                // SaucePipe03.
                string pipe = bread ? "BreadPipe" + (i + 1) : "SaucePipe0" + (i + 1);
                // Bread pipe i+1 hands out 100000 × (i+1), takes plain or sauced meats and removes
                // sauce values. Sauce pipe i+1 takes plain or bread meats and adds 10000 × (i+1).
                pipes[i] = bread
                    ? Part<DispenserObject>(pipe, go.transform, "ingredientValue", 100000 * (i + 1), "requiredValues", meats, "canCombine", true, "removeValues", sauces).gameObject
                    : Part<CookingObject>(pipe, go.transform, "requiredValues", meatsBread, "addedValue", 10000 * (i + 1), "spriteId", "Sauce0" + (i + 1)).gameObject;
                pipes[i].transform.localPosition = new Vector3(60 * i, 0, 0);
                // closed[i] is the cover of pipes[i]. StandObject relies on that shared index to
                // pair them.
                closed[i] = Obj(pipe + "Closed", go.transform);
                closed[i].AddComponent<SpriteRenderer>();
            }
            Add<StandObject>(go, "pipes", pipes, "closePipes", closed, "Stand", go);
            return go;
        }

        static GameObject FireworkPrefab(int level)
        {
            // With no parent, the part itself becomes the prefab root. MaxAmountBar is 35 - 5 ×
            // level, which gives 30, 25 and 20 for levels 1 to 3.
            var firework = Part<FireworkObject>("Firework", null, "MaxAmountBar", 35f - 5 * level);
            Set(firework, "spriteRenderer", firework.GetComponent<SpriteRenderer>());
            Set(firework, "effectFilled", Obj("EffectFilled", firework.transform, false));
            Set(firework, "pointBar", Obj("PointBar", firework.transform));
            return firework.gameObject;
        }
    }
}
