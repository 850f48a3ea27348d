/*
 * Base for components that show localized content for a key. Start applies the content once and
 * then subscribes to the manager's language-change event, which reapplies it. Subclasses override
 * UpdateValue to write their target and return whether anything was found. It also runs in edit
 * mode.
 */
using UnityEngine;
using UnityEngine.Events;

[ExecuteInEditMode]
public abstract class LocalizationObject : MonoBehaviour
{
    public class LocalizationObjectEvent : UnityEvent<LocalizationObject> { }

    [SerializeField]
    private string m_keyName;
    public Key Key { get; set; }

    public string KeyName {
        get {
            return m_keyName;
        }
        // Reapplies only when the key really changes, so assigning the same name costs nothing.
        set
        {
            if (m_keyName == value)
                return;

            m_keyName = value;
            UpdateValue();
        }
    }

    public LocalizationObjectEvent OnUpdated = new LocalizationObjectEvent();

    protected virtual bool UpdateValue()
    {
        return true;
    }

    protected virtual void Start()
    {
        UpdateValue();
        LocalizationManager.Instance.OnChangeLanguage.AddListener(HandleChangeLanguage);
    }

    protected virtual void OnDestroy()
    {
        LocalizationManager.Instance.OnChangeLanguage.RemoveListener(HandleChangeLanguage);
    }

    private void HandleChangeLanguage(string language)
    {
        UpdateValue();
    }
}
