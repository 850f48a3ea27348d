/*
 * Toggles this camera's BlurOptimized effect. MiniGameManager turns it on for pause and finish,
 * and off when play starts or resumes.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace Basketball
{
    public class CameraController : MonoBehaviour
    {
        private BlurOptimized blurEffect;
        private void Awake()
        {
            blurEffect = GetComponent<BlurOptimized>();
        }

        public void AddBlur(bool isBlurred)
        {
            blurEffect.enabled = isBlurred;
        }
    }
}
