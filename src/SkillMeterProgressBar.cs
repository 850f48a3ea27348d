/*
 * Draws one skill meter as two fill images slid sideways over a back image, plus an icon for the
 * meter type. Start records the fill's resting height once. UpdateBar then sets both fills'
 * horizontal offsets from value and demoValue relative to maxValue and swaps the icon sprite.
 */
using UnityEngine;
using UnityEngine.UI;

// -------------------------------------------------------------------------------------
//  * SkillMeterProgressBar сущность, назначение - отображения оболочку который   *
//                          будет показывать исходя из своих данных верхний       * 
//                          лимит шкалы, нижний и исходные значения               * 
// -------------------------------------------------------------------------------------
public class SkillMeterProgressBar : MonoBehaviour
{
    // Поля

    // Начальное положение точки большой полоски
    private float startFillY;

    // Свойства
    [SerializeField]
    private Image backProgressBarImage;

    [SerializeField]
    private Image mainProgressBarFillImage;

    [SerializeField]
    private Image demoProgressBarFillImage;

    [SerializeField]
    private Image iconType;

    [SerializeField]
    private Sprite amountIconSprite;

    [SerializeField]
    private Sprite costIconSprite;

    [SerializeField]
    private Sprite moodIconSprite;

    [SerializeField]
    private Sprite speedIconSprite;

    [SerializeField]
    private Sprite timeIconSprite;

    [SerializeField]
    private Sprite tipsIconSprite;

    private void Start()
    {
        // UpdateBar reuses this height for both fills, so it is meant to be called after Start has
        // run.
        startFillY = mainProgressBarFillImage.rectTransform.localPosition.y;
    }

    // Метод устанавливает различные значения для шкалы
    public void UpdateBar(float value, float maxValue, float demoValue, SkillMeterData.Types type)
    {
        float percentX = 0;
        float percentX2 = 0;

        // The offset is value/maxValue of the fill width minus the full width. With width 200,
        // value 50 and max 100 this gives 100 - 200 = -100, half slid out; value equal to maxValue
        // gives 0, and value 0 gives -200.
        percentX = value / maxValue * mainProgressBarFillImage.rectTransform.rect.width - mainProgressBarFillImage.rectTransform.rect.width;
        // The demo fill uses the same formula with demoValue, independently of the main fill.
        percentX2 = demoValue / maxValue * demoProgressBarFillImage.rectTransform.rect.width - demoProgressBarFillImage.rectTransform.rect.width;

        mainProgressBarFillImage.rectTransform.localPosition = new Vector2(percentX, startFillY);
        demoProgressBarFillImage.rectTransform.localPosition = new Vector2(percentX2, startFillY);

        // Each of the six types has a case; with no default, any other value keeps the previous
        // icon.
        switch (type)
        {
            case SkillMeterData.Types.Amount:
                iconType.sprite = amountIconSprite;
                break;


            case SkillMeterData.Types.Cost:
                iconType.sprite = costIconSprite;
                break;


            case SkillMeterData.Types.Mood:
                iconType.sprite = moodIconSprite;
                break;


            case SkillMeterData.Types.Speed:
                iconType.sprite = speedIconSprite;
                break;


            case SkillMeterData.Types.Time:
                iconType.sprite = timeIconSprite;
                break;


            case SkillMeterData.Types.Tips:
                iconType.sprite = tipsIconSprite;
                break;
        }
    }
}
