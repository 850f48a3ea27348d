// Stand-in for the Standard Assets' BlurOptimized image effect: nothing is drawn; only enabled is used.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
    }
}
