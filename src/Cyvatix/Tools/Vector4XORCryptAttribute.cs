using System;
using UnityEngine;

namespace Cyvatix.Tools
{
    /// <summary>
    /// Задает тип аттрибута для типа данных UnityEngine.Vector4 осуществляет его шифрование.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class Vector4XORCryptAttribute : Attribute, ITypeCrypt
    {
        /// <summary>
        /// Тип данных над которым работает данный класс.
        /// </summary>
        public Type TargetType
        {
            get { return typeof(Vector4); }
        }

        /// <summary>
        /// Принцип шифрования/дешифрования.
        /// </summary>
        /// <param name="value">Входные данные.</param>
        /// <returns>Шифрованные/дешифрованные данные.</returns>
        private object Crypt(object value)
        {
            if (value is Vector4)
            {
                var vector = (Vector4)value;
                return new Vector4(EncryptXOR.Float(vector.x), EncryptXOR.Float(vector.y), EncryptXOR.Float(vector.z), EncryptXOR.Float(vector.w));
            }

            Debug.LogError("Некорректный тип входных данных.");
            return new Vector4();
        }

        /// <summary>
        /// Расшифровать значение.
        /// </summary>
        /// <param name="value">Зашифрованное значение.</param>
        /// <returns>Расшифрованное значение.</returns>
        public object Decrypt(object value)
        {
            return Crypt(value);
        }

        /// <summary>
        /// Зашифровать значение.
        /// </summary>
        /// <param name="value">Не зашифрованное значение.</param>
        /// <returns>Зашифрованное значение.</returns>
        public object Encrypt(object value)
        {
            return Crypt(value);
        }
    }
}
