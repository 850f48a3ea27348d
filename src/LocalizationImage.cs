/*
 * Localization component that sets an Image's sprite to the sprite stored for KeyName, and
 * reapplies it whenever the language changes.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Cyvatix/Localization/Image")]
public class LocalizationImage : LocalizationObject
{
    [Tooltip("Ссылка на локализуемый Image.")]
    [SerializeField]
    private UnityEngine.UI.Image m_image;

    protected override void Start()
    {
        // Falls back to an Image component on the same object when none is assigned in the
        // Inspector.
        m_image = m_image != null ? m_image : GetComponent<UnityEngine.UI.Image>();
        if (m_image == null)
            Debug.LogWarning("Компонент Image не найден.");

        base.Start();
    }

    protected override bool UpdateValue()
    {
        if (m_image == null)
            return false;

        m_image.sprite = LocalizationManager.Instance.GetSprite(KeyName);
        OnUpdated.Invoke(this);

        // Reports success only when a sprite was found for the key.
        return m_image.sprite != null;
    }
}
