using UnityEngine;
using TMPro;

// -------------------------------------------------------------------------------------
//  * ScoreBar сущность, назначение - счетчик на экране, который считает   *
//                                    деньги которые пользователь имеет   *
// -------------------------------------------------------------------------------------
public class ScoreBar : MonoBehaviour
{
    // Свойства - Текст
    private TextMeshProUGUI textMoney;

    // Методы

    private void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "OnScoresCountChanged");

        textMoney = GetComponent<TextMeshProUGUI>();
    }

    // Result - Обновляет бар
    public void UpdateBar(int value)
    {
        textMoney.text = string.Format("$ {0}", value);
    }

    // Result - Колбэк от оповещения об измении счета
    private void OnScoresCountChanged(Notification notification)
    {
        UpdateBar((int)notification.data);
    }
}
