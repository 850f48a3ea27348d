/*
 * Holds the minigame's menu controllers so the other scripts reach them through one scene singleton.
 */
using UnityEngine;

namespace Basketball
{
    public class UIManager : LocalSingletonBehaviour<UIManager>
    {
        [SerializeField] private MainMenuController mainMenuController;
        [SerializeField] private StartMenuController startMenuController;
        [SerializeField] private PauseMenuController pauseMenuController;
        [SerializeField] private FinishMenuController finishMenuController;
        [SerializeField] private CountdownController countdownController;

        public MainMenuController MainMenuController { get { return mainMenuController; } }
        public StartMenuController StartMenuController { get { return startMenuController; } }
        public PauseMenuController PauseMenuController { get { return pauseMenuController; } }
        public FinishMenuController FinishMenuController { get { return finishMenuController; } }
        public CountdownController CountdownController { get { return countdownController; } }
    }
}
