using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Cyvatix.Tools;
using UnityEngine;

namespace Cyvatix.Profiles
{
    /// <summary>
    /// Менеджер профилей. Хранит файл настроек и по файлу на каждый профиль в Application.persistentDataPath.
    /// </summary>
    public sealed class ProfilesManager
    {
        /// <summary>
        /// Имя файла настроек.
        /// </summary>
        private const string SETTINGS_FILE_NAME = "settings.json";

        /// <summary>
        /// Static instance of the class singleton.
        /// </summary>
        private static readonly ProfilesManager instance = new ProfilesManager();

        /// <summary>
        /// Провайдеры общих полей настроек.
        /// </summary>
        private BaseValueProvider[] commonFields;

        /// <summary>
        /// Провайдеры полей нового профиля.
        /// </summary>
        private BaseValueProvider[] defaultPlayerFields;

        /// <summary>
        /// Версия сейв файла.
        /// </summary>
        private float version;

        /// <summary>
        /// Загруженные профили.
        /// </summary>
        private readonly List<Profile> profiles = new List<Profile>();

        private ProfilesManager() { }

        /// <summary>
        /// Точка доступа к объекту.
        /// </summary>
        public static ProfilesManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Инициализирован ли объект.
        /// </summary>
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Защита ключей и значений, может отсутствовать.
        /// </summary>
        public ICrypt Crypter { get; private set; }

        /// <summary>
        /// Настройки.
        /// </summary>
        public Settings Settings { get; private set; }

        /// <summary>
        /// Имя текущего профиля, пустая строка если профиль не выбран.
        /// </summary>
        public string CurrentProfileName
        {
            get { return Settings == null ? string.Empty : Settings.CurrentProfileName ?? string.Empty; }
        }

        /// <summary>
        /// Инициализация.
        /// </summary>
        /// <param name="commonFields">Провайдеры общих полей настроек.</param>
        /// <param name="defaultPlayerFields">Провайдеры полей нового профиля.</param>
        /// <param name="version">Версия сейв файла.</param>
        /// <param name="crypt">Защита, может быть null.</param>
        public void Initialize(BaseValueProvider[] commonFields, BaseValueProvider[] defaultPlayerFields, float version, ICrypt crypt)
        {
            this.commonFields = commonFields;
            this.defaultPlayerFields = defaultPlayerFields;
            this.version = version;
            this.Crypter = crypt;
            this.Settings = Settings.Create(commonFields, version);
            this.IsInitialized = true;
        }

        /// <summary>
        /// Создать профиль из полей по умолчанию. Имя в список профилей настроек не добавляется.
        /// </summary>
        /// <param name="name">Имя профиля.</param>
        /// <returns>Новый профиль.</returns>
        public Profile CreateProfile(string name)
        {
            var profile = Profile.Create(defaultPlayerFields, name);
            profiles.Add(profile);
            return profile;
        }

        /// <summary>
        /// Удалить профиль, его файл и его имя из настроек.
        /// </summary>
        /// <param name="name">Имя профиля.</param>
        public void DeleteProfile(string name)
        {
            profiles.RemoveAll(x => x.Name == name);

            if (File.Exists(GetProfileSavePath(name)))
            {
                File.Delete(GetProfileSavePath(name));
            }

            if (Settings.ProfilesNames != null)
            {
                Settings.ProfilesNames = Settings.ProfilesNames.Where(x => x != name).ToArray();
            }

            if (CurrentProfileName == name)
            {
                Settings.CurrentProfileName = string.Empty;
            }

            SaveSettings();
        }

        /// <summary>
        /// Загруженный профиль.
        /// </summary>
        /// <param name="name">Имя профиля.</param>
        /// <returns>Профиль или null.</returns>
        public Profile GetProfile(string name)
        {
            return profiles.Find(x => x.Name == name);
        }

        /// <summary>
        /// Загруженные профили.
        /// </summary>
        public List<Profile> GetProfiles()
        {
            return profiles;
        }

        /// <summary>
        /// Текущий профиль.
        /// </summary>
        /// <param name="load">Вызывающий код всегда передает false; профиль из файла не загружается.</param>
        /// <returns>Профиль или null.</returns>
        public Profile GetCurrentProfile(bool load)
        {
            return GetProfile(CurrentProfileName);
        }

        /// <summary>
        /// Задать текущий профиль.
        /// </summary>
        /// <param name="name">Имя профиля.</param>
        /// <param name="save">Сразу сохранить настройки.</param>
        public void SetCurrentProfile(string name, bool save)
        {
            Settings.CurrentProfileName = name;

            if (save)
            {
                SaveSettings();
            }
        }

        /// <summary>
        /// Загрузить профиль из его файла. Уже загруженный профиль получает данные файла.
        /// </summary>
        /// <param name="name">Имя профиля.</param>
        /// <returns>Файл профиля существует.</returns>
        public bool LoadProfile(string name)
        {
            var data = Read(GetProfileSavePath(name));
            if (data == null)
            {
                return false;
            }

            var profile = GetProfile(name);
            if (profile == null)
            {
                profile = Profile.Create(new BaseValueProvider[0], name);
                profiles.Add(profile);
            }

            profile.SetData(data);
            return true;
        }

        /// <summary>
        /// Загрузить настройки и профили.
        /// </summary>
        public void LoadAll()
        {
            LoadSettings();
            LoadAllProfiles();
        }

        /// <summary>
        /// Загрузить профили из списка имен настроек.
        /// </summary>
        public void LoadAllProfiles()
        {
            foreach (var name in Settings.ProfilesNames ?? new string[0])
            {
                LoadProfile(name);
            }
        }

        /// <summary>
        /// Загрузить настройки из файла, без файла - настройки по умолчанию.
        /// </summary>
        public void LoadSettings()
        {
            var data = Read(GetSettingsSavePath());

            Settings = Settings.Create(commonFields, version);
            if (data != null)
            {
                Settings.SetData(data);
            }
        }

        /// <summary>
        /// Сохранить настройки и профили.
        /// </summary>
        public void SaveAll()
        {
            SaveSettings();
            SaveAllProfiles();
        }

        /// <summary>
        /// Сохранить загруженные профили.
        /// </summary>
        public void SaveAllProfiles()
        {
            profiles.ForEach(SaveProfile);
        }

        /// <summary>
        /// Сохранить текущий профиль, если он выбран.
        /// </summary>
        public void SaveCurrentProfile()
        {
            var profile = GetCurrentProfile(false);
            if (profile != null)
            {
                SaveProfile(profile);
            }
        }

        /// <summary>
        /// Сохранить профиль в его файл.
        /// </summary>
        /// <param name="profile">Профиль.</param>
        public void SaveProfile(Profile profile)
        {
            Write(GetProfileSavePath(profile.Name), profile.GetData());
        }

        /// <summary>
        /// Сохранить настройки в файл.
        /// </summary>
        public void SaveSettings()
        {
            Write(GetSettingsSavePath(), Settings.GetData());
        }

        /// <summary>
        /// Выгрузить все профили, текущего профиля больше нет.
        /// </summary>
        public void UnloadAllProfiles()
        {
            profiles.Clear();
        }

        /// <summary>
        /// Путь к файлу настроек.
        /// </summary>
        public string GetSettingsSavePath()
        {
            return Path.Combine(Application.persistentDataPath, SETTINGS_FILE_NAME);
        }

        /// <summary>
        /// Путь к файлу профиля: имя профиля экранируется, чтобы любое имя давало допустимое и свое имя файла.
        /// </summary>
        private static string GetProfileSavePath(string name)
        {
            return Path.Combine(Application.persistentDataPath, "profile_" + Uri.EscapeDataString(name) + ".json");
        }

        /// <summary>
        /// Записать данные как есть (уже защищенные) вместе с типом каждого значения.
        /// </summary>
        private static void Write(string path, List<PersistentItem> data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            var items = data.Select(x => new StoredItem { Key = (string)x.Key, Type = x.Value.GetType().FullName, Value = x.Value });
            File.WriteAllText(path, JsonSerializer.Serialize(items.ToList()));
        }

        /// <summary>
        /// Прочитать данные, каждое значение - в его исходном типе.
        /// </summary>
        /// <returns>Данные или null, если файла нет.</returns>
        private static List<PersistentItem> Read(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            var items = JsonSerializer.Deserialize<List<StoredItem>>(File.ReadAllText(path));
            return items.Select(x => new PersistentItem(x.Key, ((JsonElement)x.Value).Deserialize(Type.GetType(x.Type)))).ToList();
        }

        /// <summary>
        /// Элемент данных в файле.
        /// </summary>
        private sealed class StoredItem
        {
            public string Key { get; set; }

            public string Type { get; set; }

            public object Value { get; set; }
        }
    }
}
