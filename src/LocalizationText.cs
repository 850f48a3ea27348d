/*
 * Localization component that writes the text for KeyName into a TextMeshPro label and rewrites it
 * on every language change.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Cyvatix/Localization/Text")]
public class LocalizationText : LocalizationObject
{
    [Tooltip("Ссылка на локализуемый текст.")]
    [SerializeField]
    private TMPro.TextMeshProUGUI m_text;

    protected override void Start()
    {
        // Falls back to a TextMeshPro component on the same object when none is assigned in the
        // Inspector.
        m_text = m_text != null ? m_text : GetComponent<TMPro.TextMeshProUGUI>();
        if (m_text == null)
            Debug.LogWarning("Компонент Text не найден.");

        base.Start();
    }

    protected override bool UpdateValue()
    {
        if (m_text == null)
            return false;

        m_text.text = LocalizationManager.Instance.GetText(KeyName);
        OnUpdated.Invoke(this);

        // Reports success only when the lookup gave a non-empty string.
        return m_text.text != string.Empty;
    }
}
