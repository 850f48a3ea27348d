using UnityEngine;
using UnityEngine.UI;

namespace Cyvatix.Localization
{
    /// <summary>
    /// Реализует возможно локализованного текста.
    /// </summary>
    [ExecuteInEditMode]
    [AddComponentMenu("Cyvatix/Localization/TextUI")]
    public class LocalizationTextUI : LocalizationObject
    {
        /// <summary>
        /// Ссылка на локализуемый текст.
        /// </summary>
        [Tooltip("Ссылка на локализуемый текст.")]
        [SerializeField]
        private Text m_text;

        /// <summary>
        /// Start calls on the frame when a script is enabled just before any of the Update methods are called the first time.
        /// </summary>
        protected override void Start()
        {
            m_text = m_text != null ? m_text : GetComponent<Text>();
            if (m_text == null)
            {
                Debug.LogWarning("Компонент Text не найден.");
            }

            base.Start();
        }

        /// <summary>
        /// Обновить.
        /// </summary>
        /// <returns>Обновление завершилось удачно.</returns>
        protected override bool UpdateValue()
        {
            if (m_text == null) // Нужный компонет не найден. Просто завершаем процедуру.
            {
                return false;
            }

            if (!LocalizationManager.IsInit) // Если не было инициализации, то процедура пропускается.
            {
                return false;
            }

            m_text.text = LocalizationManager.Instance.GetText(KeyName);
            OnUpdated.Invoke(this);
            return m_text.text != string.Empty;
        }
    }
}
