// Scene 2, the meta map: MetaMapManager with the level flag, the three worlds' 20 level buttons each (Level1..Level60),
// the parts of the map that open as each world is passed (World1..World3) and the demo window.
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds scene 2: the level flag, sixty numbered level buttons in three worlds, the world
        /// objects handed to MetaMapManager, and the demo window.
        /// </summary>
        static partial void MetaMap()
        {
            Transform canvas = Common(), windows = Windows(canvas);
            var map = Obj("Map", canvas);
            var flag = Obj("UILevelFlag", map.transform);
            // The flag carries a particle burst on a child, and the manager is given the flag's
            // selection component.
            var selection = Add<UILevelSelection>(flag, "burst", Add<ParticleSystem>(Obj("Burst", flag.transform)));
            var manager = Add<MetaMapManager>(Obj("MetaMapManager"), "UILevelFlag", selection);
            // Parallel arrays: the field states[s] gets the sprite sprites[s]. Both must keep the
            // same length and order.
            string[] states = { "disableState", "enableState", "passedNormalState", "passedExpertState" };
            string[] sprites = { "level_disable", "level_enable", "level_passed", "level_expert" };
            for (int world = 1; world <= 3; world++)
            {
                var buttons = new UILevelButton[20];
                for (int i = 0; i < 20; i++)
                {
                    // Level number = i + 1 + (world - 1) * 20, so world 2, i = 0 gives Level21 and
                    // world 3, i = 19 gives Level60.
                    var go = Obj("Level" + (i + 1 + (world - 1) * 20), map.transform);
                    Tmp("Label", go.transform);
                    // Buttons are 50 apart in a row, one row per world, 200 apart. Level21 is at
                    // (0, 400, 0), which is where Click puts the mouse.
                    go.transform.position = new Vector3(i * 50, world * 200, 0);
                    Add<Image>(go);
                    // The button's NumberLevel is the same number as its object name.
                    buttons[i] = Add<UILevelButton>(go, "NumberLevel", i + 1 + (world - 1) * 20);
                    for (int s = 0; s < states.Length; s++)
                        Set(buttons[i], states[s], Resources.Load<Sprite>("Common/UI/Sprites/MetaMap/" + sprites[s]));
                }
                // Builds the field names world01_levels to world03_levels and world1 to world3.
                // This holds only while there are fewer than ten worlds.
                Set(manager, "world0" + world + "_levels", buttons);
                Set(manager, "world" + world, Obj("World" + world, map.transform, false));
            }
            Button("ButtonPlay", canvas, manager.Play);
            Button("ButtonBack", canvas, manager.BackToMainMenu);

            // The demo window has one text and an OK button that calls UIPanelDemo.Ok.
            var demo = Window("PanelDemo", windows);
            Tmp("Text", demo.transform, "Demo");
            Button("ButtonOk", demo.transform, Add<UIPanelDemo>(demo).Ok);
        }
    }
}
