using UnityEngine;

namespace Cyvatix.Profiles
{
    /// <summary>
    /// Позволяет задавать значения типа float.
    /// </summary>
    [AddComponentMenu("Cyvatix/Profile/FloatValueProvider")]
    public class FloatValueProvider : BaseValueProvider
    {
        /// <summary>
        /// Значение.
        /// </summary>
        public float Value;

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
