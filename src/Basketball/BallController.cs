/*
 * Turns a press and release on the ball into a throw, and puts the ball back after a miss or a
 * score. The two mouse handlers record world points, and the difference between them becomes a
 * force on the Rigidbody. Both handlers do nothing while a blocking window is open. Hitting
 * something tagged Environment shows a red message, plays the miss sound and resets the ball.
 * BasketController calls the same reset after a basket.
 */
using Cyvatix.Audio;
using Cyvatix.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Basketball
{
    public class BallController : MonoBehaviour
    {
        private Rigidbody ballRigidbody;
        private Vector3 appliedForce;
        private Vector3 startBallPos;
        private Vector3 startMousePos;
        private Vector3 endMousePos;

        [SerializeField] private Text resultText;
        [SerializeField] private float speed;

        private void Awake()
        {
            InitOnAwake();
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.CompareTag("Environment"))
            {
                ResetBallPosition();
                resultText.text = "You are looser!";
                resultText.color = Color.red;
                SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("mg_wrong_throw"), AudioManager.TypesAudioSource.Sfx, false);
            }
        }

        private void OnMouseDown()
        {
            if (!CanDown()) return;

            NotificationCenter.DefaultCenter().PostNotification(this, "OnBallMouseDown");
            startMousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z));
        }

        private void OnMouseUp()
        {
            if (!CanDown()) return;

            endMousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z));
            appliedForce = endMousePos - startMousePos;
            // Mirrors the drag on x and y, clamps the lift to 0..3 and fixes z at 1. A drag of
            // (0.5, -2) gives (-0.5, 2, 1) times speed, while a drag of (0, 4) gives no lift at
            // all.
            appliedForce = new Vector3(-appliedForce.x, Mathf.Clamp(-appliedForce.y, 0, 3), 1);
            ballRigidbody.AddForce(appliedForce * speed);
        }

        public void SetVisible(bool isVisible)
        {
            gameObject.SetActive(isVisible);
        }

        public void ResetBallPosition()
        {
            // Both velocities are cleared before the teleport so that no motion carries over into
            // the next throw.
            NotificationCenter.DefaultCenter().PostNotification(this, "OnKickedBall");
            ballRigidbody.velocity = Vector3.zero;
            ballRigidbody.angularVelocity = Vector3.zero;
            transform.position = startBallPos;
            transform.rotation = Quaternion.Euler(Vector3.zero);
            resultText.text = string.Empty;
        }

        #region Functions
        private void InitOnAwake()
        {
            ballRigidbody = GetComponent<Rigidbody>();
            appliedForce = Vector3.zero;
            // Every reset returns the ball to this spot, which is taken once in Awake.
            startBallPos = transform.position;
        }

        private bool CanDown()
        {
            // Presses and releases on the ball are ignored while any one of these four windows is
            // open.
            if (LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpen("PauseMenuPanel") ||
                LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpen("StartMenuPanel") ||
                LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpen("FinishMenuPanel") ||
                LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpen("PanelShowBox"))
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
