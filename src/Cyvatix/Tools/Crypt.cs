using System;
using System.Collections.Generic;

namespace Cyvatix.Tools
{
    /// <summary>
    /// Базовый класс для создания менеджеров шифрования данных.
    /// </summary>
    public abstract class Crypt : ICrypt
    {
        /// <summary>
        /// Типо значения и менеджер шифрования.
        /// </summary>
        private Dictionary<Type, ITypeCrypt> m_typeCryptDictionary;

        /// <summary>
        /// Типо значения и менеджер шифрования.
        /// </summary>
        private Dictionary<Type, ITypeCrypt> TypeCryptDictionary
        {
            get
            {
                if (m_typeCryptDictionary == null)
                {
                    m_typeCryptDictionary = new Dictionary<Type, ITypeCrypt>();
                    AddTypeCryptAttributes();
                }

                return m_typeCryptDictionary;
            }
        }

        /// <summary>
        /// Расшифровать значение.
        /// </summary>
        /// <param name="value">Зашифрованное значение.</param>
        /// <returns>Расшифрованное значение.</returns>
        public object Decrypt(object value)
        {
            var type = value.GetType();
            if (TypeCryptDictionary.ContainsKey(type))
            {
                return TypeCryptDictionary[type].Decrypt(value);
            }
            return value;
        }

        /// <summary>
        /// Зашифровать значение.
        /// </summary>
        /// <param name="value">Не зашифрованное значение.</param>
        /// <returns>Зашифрованное значение.</returns>
        public object Encrypt(object value)
        {
            var type = value.GetType();
            if (TypeCryptDictionary.ContainsKey(type))
            {
                return TypeCryptDictionary[type].Encrypt(value);
            }
            return value;
        }

        /// <summary>
        /// Добавить все аттрибуты тип-криптор у данного класса.
        /// </summary>
        private void AddTypeCryptAttributes()
        {
            Type type = this.GetType();
            var attributes = type.GetCustomAttributes(typeof(ITypeCrypt), false);
            var typeCryps = attributes as ITypeCrypt[];

            foreach (var typeCrypt in typeCryps)
            {
                TypeCryptDictionary[typeCrypt.TargetType] = typeCrypt;
            }
        }
    }
}
