/*
 * Localization component for a legacy UI Text label that writes the text for KeyName and rewrites
 * it on every language change.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Cyvatix/Localization/TextUI")]
public class LocalizationTextUI : LocalizationObject
{
    [Tooltip("Ссылка на локализуемый текст.")]
    [SerializeField]
    private UnityEngine.UI.Text m_text;
    
    protected override void Start()
    {
        // Falls back to a UI Text component on the same object when none is assigned in the
        // Inspector.
        m_text = m_text != null ? m_text : GetComponent<UnityEngine.UI.Text>();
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
