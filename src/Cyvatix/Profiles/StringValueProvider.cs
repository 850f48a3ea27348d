using UnityEngine;

namespace Cyvatix.Profiles
{
    /// <summary>
    /// Позволяет задавать значения типа string.
    /// </summary>
    [AddComponentMenu("Cyvatix/Profile/StringValueProvider")]
    public class StringValueProvider : BaseValueProvider
    {
        /// <summary>
        /// Значение.
        /// </summary>
        public string Value;

        /// <summary>
        /// Получить значение которое содержит в себе компонент.
        /// </summary>
        /// <returns>Значение которое вернет профиль.</returns>
        public override object GetValue()
        {
            return Value;
        }
    }
}
