/*
 * Shows a value from 0 to 1 by picking one sprite from an ordered array. Setting Value clamps it
 * and redraws the Image at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteProgressBarController : MonoBehaviour
{
    private float valueBar;
    [SerializeField]
    private Sprite[] sprites;

    private Image image;

    public float Value
    {
        get
        {
            return valueBar;
        }

        set
        {
            valueBar = Mathf.Clamp01(value);
            Draw();
        }
    }



    public void Init()
    {
        if(image == null)
        {
            image = GetComponent<Image>();
        }
    }

    private void Draw()
    {
        Init();
        if (image != null)
        {
            image.sprite = GetSprite();
        }
    }

    private Sprite GetSprite()
    {
        // Example with 5 sprites: 0.6 gives floor(0.6 * 4) = 2, and only exactly 1.0 reaches the
        // last index, 4.
        return sprites[Mathf.FloorToInt(Value * (sprites.Length - 1))];
    }
}
