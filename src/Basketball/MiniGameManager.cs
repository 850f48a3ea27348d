/*
 * Runs one round of the minigame. Start loads piasters, fades in, starts the minigame music if
 * needed, reads the round length from TransitionManager and opens the start menu. StartGame then
 * runs StartTimer, which counts until the length has passed; FinishGame then freezes time and
 * fills the finish menu. StopGame and ResumeGame pause through Time.timeScale and the blur.
 * RestartGame and LoadNextLevel fade out, stop the music, and either reload this scene or go to
 * the shop.
 */
using Cyvatix.Audio;
using Cyvatix.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

namespace Basketball
{
    public class MiniGameManager : LocalSingletonBehaviour<MiniGameManager>
    {  
        private float time;
        private int currentPoints;
        /// <summary>
        /// The best score held by this object. It only ever rises, and nothing here loads or saves
        /// it.
        /// </summary>
        private int record;
        private int tempRecord;
        /// <summary>
        /// Only read by StartTimer in this class, which holds its count while the flag is true.
        /// </summary>
        public bool IsPause = false;

        [SerializeField] private CameraController cameraController;
        [SerializeField] private BasketController basketController;
        [SerializeField] private BallController BallController;


        private IEnumerator Start()
        {
            GlobalSingletonBehaviour<UserData>.I.LoadPiasters();

            LocalSingletonBehaviour<EffectsManager>.I.StartForceIn();

            if (!SingletonGlobal<AudioManager>.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("minigame")))
            {
                SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("minigame"), AudioManager.TypesAudioSource.Music, true);
            }

            // The round length in seconds, since StartTimer compares it against summed deltaTime.
            // The clock gets the same value so it can show elapsed time over total time.
            time = GlobalSingletonBehaviour<TransitionManager>.I.TargetTimeMinigame;
            currentPoints = 0;
            LocalSingletonBehaviour<UIManager>.I.MainMenuController.InitTimer(time);
            LocalSingletonBehaviour<UIManager>.I.StartMenuController.Open();
            LocalSingletonBehaviour<EffectsManager>.I.StartFadeOut();

            yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(true);
        }

        public void AddPoint()
        {
            currentPoints++;
        }

        #region Gameplay Functions
        public void ResumeGame()
        {
            LocalSingletonBehaviour<UIManager>.I.PauseMenuController.Close();
            cameraController.AddBlur(false);
            Time.timeScale = 1;
        }

        public void RestartGame()
        {
            // Time.timeScale is global and survives a scene load. It must be reset here, or the
            // reloaded scene would stay frozen after a finish or a pause.
            Time.timeScale = 1;
            StartCoroutine(RestartGameEffect());
        }

        private IEnumerator RestartGameEffect()
        {
            LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
            yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(true);

            StopAllMusic();
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        public void LoadNextLevel()
        {
            // Unfreezes time before the fade to the shop, because FinishGame left timeScale at 0.
            Time.timeScale = 1;
            StartCoroutine(LoadNextLevelEffect());
        }

        private IEnumerator LoadNextLevelEffect()
        {
            LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
            yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(true);

            StopAllMusic();
            GlobalSingletonBehaviour<TransitionManager>.I.GoShop(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel);
        }

        public void StartGame()
        {
            Time.timeScale = 1;
            LocalSingletonBehaviour<UIManager>.I.StartMenuController.Close();
            cameraController.AddBlur(false);
            StartCoroutine(StartTimer());
        }

        public void StopGame()
        {
            // A timeScale of zero makes Time.deltaTime zero, so StartTimer stops advancing and
            // physics halts until ResumeGame sets the scale back to 1.
            Time.timeScale = 0;
            cameraController.AddBlur(true);
            LocalSingletonBehaviour<UIManager>.I.PauseMenuController.Open();
        }

        private void FinishGame()
        {
            Time.timeScale = 0;
            cameraController.AddBlur(true);
            basketController.SetVisible(false);
            BallController.SetVisible(false);
            LocalSingletonBehaviour<UIManager>.I.FinishMenuController.SetPointsText(currentPoints);
            // Coins are always twice the points. For example, 7 points show x7 and x14; if record
            // was 5, it becomes 7 and its coin line shows x14.
            LocalSingletonBehaviour<UIManager>.I.FinishMenuController.SetCoinsText(currentPoints * 2);
            if (record < currentPoints) record = currentPoints;
            if (tempRecord < currentPoints) tempRecord = currentPoints;
            LocalSingletonBehaviour<UIManager>.I.FinishMenuController.SetRecordPointsText(record);
            LocalSingletonBehaviour<UIManager>.I.FinishMenuController.SetRecordCoinsText(record * 2);
            SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("mg_level_finish"), AudioManager.TypesAudioSource.Sfx, false);
            LocalSingletonBehaviour<UIManager>.I.FinishMenuController.Open();
        }

        private IEnumerator StartTimer()
        {
            basketController.SetVisible(true);
            BallController.SetVisible(true);

            NotificationCenter.DefaultCenter().PostNotification(this, "OnBallStandUp");

            // Counts the elapsed time up from 0. The inner loop exits once the count passes time,
            // so a 60 s round ends on the first frame after 60 s.
            float currentTime = 0;
            while (true)
            {
                while (currentTime <= time)
                {
                    // Holds the count while IsPause is set, without changing timeScale.
                    while (IsPause)
                    {
                        yield return null;
                    }

                    currentTime += Time.deltaTime;
                    LocalSingletonBehaviour<UIManager>.I.MainMenuController.UpdateTimer(currentTime);
                    yield return null;
                }

                // Runs once; the break then leaves the outer loop and the coroutine ends.
                FinishGame();
                break;
            }
        }

        /// <summary>
        /// Stops each named track, so whichever one is playing is covered before the scene changes.
        /// </summary>
        private void StopAllMusic()
        {
            SingletonGlobal<AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world01"), 0);
            SingletonGlobal<AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world02"), 0);
            SingletonGlobal<AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world03"), 0);
            SingletonGlobal<AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("shop"), 0);
            SingletonGlobal<AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu"), 0);
            SingletonGlobal<AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("minigame"), 0);
            SingletonGlobal<AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("comics"), 0);
        }

        #endregion
    }
}
