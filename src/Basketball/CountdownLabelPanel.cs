/*
 * Steps the countdown label down on each call and closes the countdown once it reaches 1.
 */
using UnityEngine.UI;
using UnityEngine;
using Cyvatix.Core;

namespace Basketball
{
    public class CountdownLabelPanel : MonoBehaviour
    {
        [SerializeField] private Text countdownLabel;

        public int countdown = 3;

        public void OnCountdownChanged()
        {
            countdown--;
            countdownLabel.text = countdown.ToString();

            // Starting from 3, the first call shows 2. The second call shows 1, resets the count
            // to 3 and closes the countdown.
            if (countdown == 1)
            {
                countdown = 3;
                LocalSingletonBehaviour<UIManager>.I.CountdownController.Close();
            }
        }
    }
}
