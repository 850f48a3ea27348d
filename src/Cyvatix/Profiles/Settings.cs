/*
 * Keeps the settings record in a PersistentObject: the save version, the current profile name and
 * the list of profile names, each read and written by a string key. The constructor is private, so
 * code outside the class builds a new record only through Create, which fills it from value
 * providers.
 */
using System;

namespace Cyvatix.Profiles
{
    /// <summary>
    /// Файл настроек.
    /// </summary>
    public class Settings : PersistentObject
    {
        private Settings() { }

        /// <summary>
        /// Версия сейв файла.
        /// </summary>
        private const string VERSION_KEY = "version";

        /// <summary>
        /// Имя текущего профиля.
        /// </summary>
        private const string CURRENT_PROFILE_NAME = "currentProfileName";

        /// <summary>
        /// Список всех профилей.
        /// </summary>
        private const string PROFILES_NAMES = "profilesNames";

        /// <summary>
        /// Имя текущего профиля из списка.
        /// </summary>
        public string CurrentProfileName
        {
            get { return this.GetValue<string>(CURRENT_PROFILE_NAME); }
            set { SetValue(CURRENT_PROFILE_NAME, value); }
        }

        /// <summary>
        /// Список имен всех профилей.
        /// </summary>
        public string[] ProfilesNames
        {
            get { return this.GetValue<String[]>(PROFILES_NAMES); }
            set { SetValue(PROFILES_NAMES, value); }
        }

        /// <summary>
        /// Сконструировать новый файл настроек по переданным провайдерам и версии.
        /// </summary>
        /// <param name="providerList">Провайдеры.</param>
        /// <param name="version">Версия.</param>
        /// <returns>Новый файл настроек.</returns>
        public static Settings Create(BaseValueProvider[] providerList, float version)
        {
            var ret = new Settings();

            // The version goes in first, under its own key, before any provider values are
            // written.
            ret.SetValue(VERSION_KEY, version);

            foreach (var provider in providerList)
            {
                // Each provider's current value is stored under that provider's Name, so the
                // providers decide the record's keys.
                ret.SetValue(provider.Name, provider.GetValue());
            }

            return ret;
        }
    }
}
