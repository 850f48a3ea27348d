// The level tutorials: prefab TutorialImplement{NN} holds the TutorialImplementation class of level NN, which
// TutorialManager loads when a day of that level starts (levels without a prefab have no tutorial).
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static partial class Scenes
    {
        static partial void TutorialPrefabs()
        {
            Tutorial<TutorialImplementation01>("01");
            Tutorial<TutorialImplementation02>("02");
            Tutorial<TutorialImplementation03>("03");
            Tutorial<TutorialImplementation04>("04");
            Tutorial<TutorialImplementation07>("07");
            Tutorial<TutorialImplementation10>("10");
            Tutorial<TutorialImplementation12>("12");
            Tutorial<TutorialImplementation14>("14");
            Tutorial<TutorialImplementation17>("17");
        }

        static void Tutorial<T>(string level) where T : TutorialImplementation =>
            Engine.RegisterPrefab("TutorialImplementations/TutorialImplement" + level, () => Add<T>(new GameObject("TutorialImplement" + level)).gameObject);
    }
}
