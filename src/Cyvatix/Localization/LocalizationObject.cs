using UnityEngine;
using UnityEngine.Events;

namespace Cyvatix.Localization
{
    /// <summary>
    /// Реализует быстрый доступ к любой локализации.
    /// </summary>
    [ExecuteInEditMode]
    public abstract class LocalizationObject : MonoBehaviour
    {
        /// <summary>
        /// Key.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private string m_keyName;

        /// <summary>
        /// Обработчик события обновления объекта локализации.
        /// </summary>
        public class LocalizationObjectEvent : UnityEvent<LocalizationObject>
        {
            // Пустое тело класса.
        }

        /// <summary>
        /// Обработчик события обновления объекта локализации.
        /// </summary>
        public LocalizationObjectEvent OnUpdated = new LocalizationObjectEvent();

        /// <summary>
        /// Название ключа.
        /// </summary>
        public string KeyName
        {
            get
            {
                return m_keyName;
            }
            set
            {
                if (m_keyName == value)
                {
                    return;
                }

                m_keyName = value;
                UpdateValue();
            }
        }

        /// <summary>
        /// Key of localization element.
        /// </summary>
        public Key Key { get; set; }

        /// <summary>
        /// Обновить.
        /// </summary>
        /// <returns>Обновление завершилось удачно.</returns>
        protected virtual bool UpdateValue()
        {
            return true;
        }

        /// <summary>
        /// Start calls on the frame when a script is enabled just before any of the Update methods are called the first time.
        /// </summary>
        protected virtual void Start()
        {
            UpdateValue();
            LocalizationManager.Instance.OnChangeLanguage.AddListener(HandleChangeLanguage);
        }

        /// <summary>
        /// Снимает обработчик изменения языка с уничтожаемого объекта.
        /// </summary>
        protected virtual void OnDestroy()
        {
            LocalizationManager.Instance.OnChangeLanguage.RemoveListener(HandleChangeLanguage);
        }

        /// <summary>
        /// Обработчик изменения текущего языка.
        /// </summary>
        /// <param name="language">Название текущего языка.</param>
        private void HandleChangeLanguage(string language)
        {
            UpdateValue();
        }
    }
}
