// Scenes 12-17, the comics: ComicsManager with two pages of two frames (each frame's Animation holds its clip), the
// comics button and skip, and where each comic leads on: comics 1-5 to the level that started them, comic 6 (after
// level 60) back to the meta map.
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static partial class Scenes
    {
        static readonly int[] comicsLevels = { 1, 12, 21, 25, 41 };

        static partial void Comics(int number)
        {
            Transform canvas = Common();
            var pages = new ComicsPage[2];
            for (int p = 0; p < pages.Length; p++)
            {
                var page = Obj("Page" + (p + 1), canvas);
                var frames = new ComicsFrame[2];
                for (int f = 0; f < frames.Length; f++)
                {
                    var frame = Obj("Frame" + (f + 1), page.transform);
                    var animation = Add<Animation>(frame);
                    animation.AddClip(new AnimationClip(), "frame");
                    frames[f] = Add<ComicsFrame>(frame, "animationComponent", animation, "nameAnimation", "frame");
                }
                pages[p] = Add<ComicsPage>(page, "Frames", frames);
            }
            var button = Add<ComicsButton>(Obj("ComicsButton", canvas));
            button.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(button.Click);
            var manager = Add<ComicsManager>(Obj("ComicsManager"), "pages", pages, "button", button,
                "TargetLevel", number <= comicsLevels.Length ? comicsLevels[number - 1] : -1,
                "TargetScene", number <= comicsLevels.Length ? -1 : TransitionManager.idSceneMetaMap);
            Button("ButtonSkip", canvas, manager.SkipComics);
        }
    }
}
