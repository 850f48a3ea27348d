using System.Collections.Generic;

namespace Cyvatix.Profiles
{
    /// <summary>
    /// Базовый класс объекта участвующего в сериализации.
    /// </summary>
    public abstract class PersistentObject
    {
        /// <summary>
        /// Постоянный набор данных.
        /// </summary>
        private List<PersistentItem> m_data = new List<PersistentItem>(); 

        /// <summary>
        /// Получить данные.
        /// </summary>
        /// <returns>Данные.</returns>
        internal List<PersistentItem> GetData()
        {
            return m_data;
        }

        /// <summary>
        /// Установить данные.
        /// </summary>
        /// <param name="data">Данные.</param>
        internal void SetData(List<PersistentItem> data)
        {
            m_data = data;
        }

        /// <summary>
        /// Получить значение, приватный вариант, расшифровка проводится в нем.
        /// </summary>
        /// <param name="key">Ключ.</param>
        /// <returns>Значение.</returns>
        private object GetValue(string key)
        {
            if (ProfilesManager.Instance.Crypter != null)
            {
                var encryptedKey = ProfilesManager.Instance.Crypter.Encrypt(key) as string;
                var item = m_data.Find(x => ((string)x.Key) == (encryptedKey));

                if (item != null)
                {
                    var value = item.Value;
                    return ProfilesManager.Instance.Crypter.Decrypt(value);
                }
            }
            else
            {
                var item = m_data.Find(x => ((string)x.Key) == (key));
                if (item != null)
                {
                    return item.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Получить значение.
        /// </summary>
        /// <param name="key">Ключ.</param>
        /// <typeparam name="T">Тип установленного значения.</typeparam>
        /// <returns>Значение.</returns>
        public T GetValue<T>(string key)
        {
            var value = GetValue(key);
            if (value != null)
            {
                return (T)value;
            }

            return default(T);
        }

        /// <summary>
        /// Задать значение.
        /// </summary>
        /// <param name="key">Ключ.</param>
        /// <param name="value">Значение.</param>
        public void SetValue(string key, object value)
        {
            if (ProfilesManager.Instance.Crypter != null)
            {
                key = ProfilesManager.Instance.Crypter.Encrypt(key) as string;
                value = ProfilesManager.Instance.Crypter.Encrypt(value);
            }

            var item = m_data.Find(x => ((string)x.Key) == (key));
            if (item == null)
            {
                m_data.Add(new PersistentItem(key, value));
            }
            else
            {
                item.Value = value;
            }
        }
    }
}
