/*
 * Keeps its GameObject alive across scene loads from Start onward, until Suicide destroys it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpriteLoader : MonoBehaviour {
    void Start () {
        DontDestroyOnLoad((gameObject));
	}

    public void Suicide()
    {
        Destroy(gameObject);
    }
}
