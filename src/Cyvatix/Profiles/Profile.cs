using UnityEngine;

namespace Cyvatix.Profiles
{
    /// <summary>
    /// Профиль.
    /// </summary>
    public class Profile : PersistentObject
    {
        /// <summary>
        /// Название.
        /// </summary>
        private const string NAME = "name";

        /// <summary>
        /// Инициализация.
        /// </summary>
        private Profile() { }

        /// <summary>
        /// Название профиля.
        /// </summary>
        public string Name
        {
            get
            {
                return GetValue<string>(NAME);
            }

            set
            {
                SetValue(NAME, value);
            }
        }

        /// <summary>
        /// Создает профиль.
        /// </summary>
        /// <param name="providerList">Список провадеров.</param>
        /// <param name="name">Название.</param>
        /// <returns>Шаблон профиля.</returns>
        public static Profile Create(BaseValueProvider[] providerList, string name = "default")
        {
            Profile profile = new Profile();
            profile.Name = name;

            foreach (var provider in providerList)
            {
                profile.SetValue(provider.Name, provider.GetValue()); // Задаем каждое значение для профиля из списка провадеров.
            }

            return profile;
        }
    }
}
