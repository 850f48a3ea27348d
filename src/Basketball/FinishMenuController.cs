/*
 * Opens and closes the FinishMenuPanel window and fills its four labels with the round's points
 * and coins and the best score in both. Each setter writes its number after an x, so 7 becomes x7.
 * MiniGameManager.FinishGame calls all four setters before Open, and BallController ignores
 * presses while this panel is open.
 */
using RENDATIA;
using Cyvatix.Core;
using Cyvatix.Audio;
using TMPro;
using UnityEngine;

namespace Basketball
{
    public class FinishMenuController : MenuController
    {
        [SerializeField] private TextMeshProUGUI pointsText;
        [SerializeField] private TextMeshProUGUI coinsText;
        [SerializeField] private TextMeshProUGUI recordPointsText;
        [SerializeField] private TextMeshProUGUI recordCoinsText;

        public override void Open()
        {
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "FinishMenuPanel", false, true);
        }

        public override void Close()
        {
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "FinishMenuPanel", false, false);
        }

        #region Functions

        public void SetPointsText(int points)
        {
            pointsText.text = string.Format("x{0}", points);
        }

        public void SetCoinsText(int coins)
        {
            coinsText.text = string.Format("x{0}", coins);
        }

        public void SetRecordPointsText(int recordPoints)
        {
            recordPointsText.text = string.Format("x{0}", recordPoints);
        }

        public void SetRecordCoinsText(int recordCoins)
        {
            recordCoinsText.text = string.Format("x{0}", recordCoins);
        }
        #endregion
    }
}
