/*
 * Money label that listens for "OnMoneyCountChanged" notifications and shows the amount with a
 * dollar sign, so 250 becomes "$ 250". The label must be a TextMeshPro component on the same
 * object, found in Awake.
 */
using TMPro;
using UnityEngine;

public class MoneyBar : MonoBehaviour 
{
    private TextMeshProUGUI textMoney;

    private void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "OnMoneyCountChanged");
        textMoney = GetComponent<TextMeshProUGUI>();
    }

    public void UpdateBar( int value )
    {
        textMoney.text = $"$ {value}";
    }

    /// <summary>
    /// notification.data must hold a boxed int, or the unboxing cast throws.
    /// </summary>
    private void OnMoneyCountChanged( Notification notification )
    {
        UpdateBar((int)notification.data);
    }

}
