using UnityEngine;

namespace Cyvatix.Profiles
{
    /// <summary>
    /// Базовый класс для провадеров значений. Позволяет легко добовлять новые значения.
    /// </summary>
    public abstract class BaseValueProvider : MonoBehaviour
    {
        /// <summary>
        /// Название значения.
        /// </summary>
        public string Name;

        /// <summary>
        /// Получить значение которое содержит в себе компонент.
        /// </summary>
        /// <returns>Null.</returns>
        public virtual object GetValue()
        {
            return null;
        }
    }
}
