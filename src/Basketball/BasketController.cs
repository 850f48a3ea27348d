/*
 * Scores a basket when the trigger reports that the ball has left it. It spawns a floating +1
 * label, adds a point to MiniGameManager, rerolls the hoop's motion values, plays the success
 * sound and resets the ball. The handler is attached in Awake and removed in OnDestroy, so the
 * trigger keeps no reference to a destroyed controller.
 */
using Cyvatix.Audio;
using Cyvatix.Core;
using UnityEngine;

namespace Basketball
{
    public class BasketController : MonoBehaviour
    {
        private const float MIN_BASKET_SPEED = 0.5f;
        private const float MAX_BASKET_SPEED = 0.75f;

        [SerializeField] private BallController ballController;
        [SerializeField] private WoodBasketController woodBasketController;
        [SerializeField] private TriggerBasket triggerBasket;
        [SerializeField] private GameObject pointSpawnInfo;
        [SerializeField] private GameObject HitBallInfoPrefab;

        private void Awake()
        {
            ChangeBasketParams();
            triggerBasket.OnTriggered += HitBall;
        }

        private void HitBall()
        {          
            GameObject info = Instantiate(HitBallInfoPrefab, transform.position, Quaternion.identity);
            // The label is parented to pointSpawnInfo's grandparent. Its scale and position are
            // then set after parenting, so it sits at scale one exactly on the spawn marker.
            info.transform.SetParent(pointSpawnInfo.transform.parent.parent);
            info.GetComponent<RectTransform>().localScale = Vector3.one;
            info.GetComponent<RectTransform>().position = pointSpawnInfo.GetComponent<RectTransform>().position;

            info.GetComponent<HitBallInfo>().Init(1);

            LocalSingletonBehaviour<MiniGameManager>.I.AddPoint();
            ChangeBasketParams();
            SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("mg_right_throw"), AudioManager.TypesAudioSource.Sfx, false);

            ballController.ResetBallPosition();
        }

        public void SetVisible(bool isVisible)
        {
            gameObject.SetActive(isVisible);
        }

        #region Functions

        private void ChangeBasketParams()
        {
            // With floats, Random.Range can return either bound, so the multiplier lies in
            // 0.5..0.75. Amplitude is always 2.8.
            woodBasketController.multiplier = Random.Range(MIN_BASKET_SPEED, MAX_BASKET_SPEED);
            woodBasketController.Amplitude = 2.8f;
        }
        #endregion

        private void OnDestroy()
        {
            triggerBasket.OnTriggered -= HitBall;
        }
    }
}
