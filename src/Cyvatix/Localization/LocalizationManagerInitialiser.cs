using UnityEngine;

namespace Cyvatix.Localization
{
    /// <summary>
    /// Класс описывает процедуру инициализации объекта LocalizationManager.
    /// </summary>
    [AddComponentMenu("Cyvatix/Localization/LocalizationManagerInitialiser")]
    public sealed class LocalizationManagerInitialiser : MonoBehaviour
    {
        /// <summary>
        /// Project.
        /// </summary>
        public Project Project;

        /// <summary>
        /// Flag determines whether to use the system language.
        /// </summary>
        public bool DoUseSystemLanguage;

        /// <summary>
        /// Awake calls before Start.
        /// </summary>
        public void Awake()
        {
            if (LocalizationManager.IsInit) // В случае инициализации удаляем компонент.
            {
                Object.Destroy(this.gameObject);
                return;
            }

            if (Project != null)
            {
                LocalizationManager.Initialize(Project, DoUseSystemLanguage);
            }
            Object.Destroy(this.gameObject); // Удаление после инициализации.
        }

    }
}
