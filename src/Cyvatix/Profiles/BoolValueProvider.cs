using UnityEngine;

namespace Cyvatix.Profiles
{
    /// <summary>
    /// Позволяет задавать значения типа bool.
    /// </summary>
    [AddComponentMenu("Cyvatix/Profile/BoolValueProvider")]
    public class BoolValueProvider : BaseValueProvider
    {
        /// <summary>
        /// Значение.
        /// </summary>
        public bool Value;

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
