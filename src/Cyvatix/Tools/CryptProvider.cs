using UnityEngine;

namespace Cyvatix.Tools
{
    /// <summary>
    /// Провадер расширения защиты. Позволяет назначать расширение без подлючения.
    /// </summary>
    public class CryptProvider : MonoBehaviour
    {
        /// <summary>
        /// Защита.
        /// </summary>
        protected ICrypt m_crypt;

        /// <summary>
        /// Получить защиту.
        /// </summary>
        /// <returns>Любая защита.</returns>
        public virtual ICrypt GetCrypt()
        {
            m_crypt = new CryptBasicTypes();
            return m_crypt;
        }
    }
}
