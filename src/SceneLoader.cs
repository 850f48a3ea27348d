/*
 * Moves on from a scene that is only passed through: the splash goes on to the main menu through
 * TransitionManager, and the loader scene loads the scene that TransitionManager.LoadScene asked for.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    [SerializeField]
    private bool openMainMenu;

    private void Start()
    {
        if (openMainMenu)
        {
            GlobalSingletonBehaviour<TransitionManager>.I.LoadMainMenu();
        }
        else
        {
            SceneManager.LoadScene(GlobalSingletonBehaviour<TransitionManager>.I.TargetScene);
        }
    }
}
