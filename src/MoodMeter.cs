/*
 * Shows a mood value as a sprite and forwards mood-up and mood-down effects to a particle
 * controller.
 */
using UnityEngine;

public class MoodMeter : MonoBehaviour
{
  [SerializeField]
  private SpriteRenderer sprite;
  [SerializeField]
  private Sprite[] sprites;
  [SerializeField]
  private MoodParticleController controller;

  public void UpdateVisuals(int value)
  {
    // Sprites are indexed from the end: value 0 gives the last sprite. A value outside 0 to
    // Length-1 throws.
    this.sprite.sprite = this.sprites[this.sprites.Length - 1 - value];
  }

  public void Show(bool show)
  {
    this.gameObject.SetActive(show);
  }

  public void MoodDown()
  {
    this.controller.MoodDown();
  }

  public void MoodUp()
  {
    this.controller.MoodUp();
  }
}
