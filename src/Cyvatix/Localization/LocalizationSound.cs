using UnityEngine;

namespace Cyvatix.Localization
{
    /// <summary>
    /// Реализует какждый объект который работает со звуком.
    /// </summary>
    [ExecuteInEditMode]
    [AddComponentMenu("Cyvatix/Localization/Sound")]
    public class LocalizationSound : LocalizationObject
    {
        /// <summary>
        /// Ссылка на локализуемый источник звука.
        /// </summary>
        [Tooltip("Ссылка на локализуемый источник звука.")]
        [SerializeField]
        protected AudioSource m_audioSource;

        /// <summary>
        /// Start calls on the frame when a script is enabled just before any of the Update methods are called the first time.
        /// </summary>
        protected override void Start()
        {
            m_audioSource = m_audioSource != null ? m_audioSource : GetComponent<AudioSource>();
            if (m_audioSource == null)
            {
                Debug.LogWarning("Компонент AudioSource не найден.");
            }

            base.Start();
        }

        /// <summary>
        /// Обновить.
        /// </summary>
        /// <returns>Обновление завершилось удачно.</returns>
        protected override bool UpdateValue()
        {
            if (m_audioSource == null) // Нужный компонет не найден. Просто завершаем процедуру.
            {
                return false;
            }

            if (!LocalizationManager.IsInit) // Если не было инициализации, то процедура пропускается.
            {
                return false;
            }

            bool isPlaying = m_audioSource.isPlaying;
            m_audioSource.Stop();
            m_audioSource.clip = LocalizationManager.Instance.GetSound(KeyName);
            if (isPlaying)
            {
                m_audioSource.Play();
            }

            return m_audioSource.clip != null;
        }
    }
}
