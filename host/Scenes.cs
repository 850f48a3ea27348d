// The host's scene table: what each scene file of the game would hold, built in code when the scene loads.
// Each scene's builder lives in its own file (a partial method here).
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        public static readonly string[] Names =
        {
            "Splash", "MainMenu", "MetaMap", "ShopWorld01", "GameWorld01", "ShopWorld02", "GameWorld02", "ShopWorld03",
            "GameWorld03", "Basketball", "TrophyScreen", "Loader", "Comics1", "Comics2", "Comics3", "Comics4", "Comics5",
            "Comics6", "Concepts", "Soundtrack",
        };

        static partial void Splash();
        static partial void MainMenu();
        static partial void MetaMap();
        static partial void Shop();
        static partial void Game();
        static partial void Basketball();
        static partial void Comics(int number);
        static partial void ShopPrefabs();
        static partial void GamePrefabs();
        static partial void BasketballPrefabs();
        static partial void TutorialPrefabs();

        /// <summary>Builds the objects of scene index (called by the engine inside its scene load).</summary>
        public static void Build(int index)
        {
            switch (index)
            {
                case 0: Splash(); break;
                case 1: MainMenu(); break;
                case 2: MetaMap(); break;
                case 3: case 5: case 7: Shop(); break;
                case 4: case 6: case 8: Game(); break;
                case 9: Basketball(); break;
                case 11: SceneKit.Add<SceneLoader>(SceneKit.Obj("Loader")); break;
                case 12: case 13: case 14: case 15: case 16: case 17: Comics(index - 11); break;
            }
        }

        /// <summary>Registers the prefabs that Resources.Load&lt;GameObject&gt; finds.</summary>
        public static void RegisterPrefabs()
        {
            ShopPrefabs();
            GamePrefabs();
            BasketballPrefabs();
            TutorialPrefabs();
        }
    }
}
