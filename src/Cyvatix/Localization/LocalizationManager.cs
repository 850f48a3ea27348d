using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using UnityEngine;

namespace Cyvatix.Localization
{
    /// <summary>
    /// Класс описывает объект который управляет локолизацией в игре.
    /// </summary>
    [ComVisible(false)]
    public sealed class LocalizationManager
    {
        /// <summary>
        /// Flag initialize.
        /// </summary>
        private bool isInitialize = false;

        /// <summary>
        /// Default localization file name.
        /// </summary>
        private const string localizationFileName = "localization.json";

        /// <summary>
        /// Default language index.
        /// </summary>
        [SerializeField]
        [Tooltip("Язык по умолчанию.")]
        private int defaultLanguageIndex;

        /// <summary>
        /// Flag determines whether use the system language.
        /// </summary>
        [SerializeField]
        [Tooltip("Флаг использования языка системы.")]
        private bool doUseSystemLanguage;

        /// <summary>
        /// Project data.
        /// </summary>
        private Project project;

        /// <summary>
        /// Static instance of the class singleton.
        /// </summary>
        private static LocalizationManager instance = new LocalizationManager();
          
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public LocalizationManager() { }

        /// <summary>
        /// Точка доступа к объекту. 
        /// </summary>
        public static LocalizationManager Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Инициализирован ли объект.
        /// </summary>
        public static bool IsInit
        {
            get
            {
                return instance.isInitialize;
            }
        }


        /// <summary>
        /// Ключи формата текст.
        /// </summary>
        private Dictionary<string, KeyData[]> keysText;

        /// <summary>
        /// Локализированные значения для ключей формата текст.
        /// </summary>
        public Dictionary<string, KeyData[]> KeysText
        {
            get
            {
                if (keysText == null)
                {
                    if (Project == null)
                    {
                        return new Dictionary<string, KeyData[]>();
                    }

                    keysText = GetCategoryKeys(Project, ResourceType.TEXT);
                }

                return keysText;
            }
        }

        /// <summary>
        /// Ключи формата изображения.
        /// </summary>
        private Dictionary<string, KeyData[]> keysTexture;

        /// <summary>
        /// Локализированные значения для ключей формата изображения.
        /// </summary>
        public Dictionary<string, KeyData[]> KeysTexture
        {
            get
            {
                if (keysTexture == null)
                {
                    if (Project == null)
                    {
                        return new Dictionary<string, KeyData[]>();
                    }

                    keysTexture = GetCategoryKeys(Project, ResourceType.TEXTURE);
                }

                return keysTexture;
            }
        }

        /// <summary>
        /// Ключи формата аудио.
        /// </summary>
        private Dictionary<string, KeyData[]> keysSound;

        /// <summary>
        /// Локализированные значения для ключей формата аудио.
        /// </summary>
        public Dictionary<string, KeyData[]> KeysSound
        {
            get
            {
                if (keysSound == null)
                {
                    if (Project == null)
                    {
                        return new Dictionary<string, KeyData[]>();
                    }

                    keysSound = GetCategoryKeys(Project, ResourceType.AUDIO);
                }

                return keysSound;
            }
        }

        /// <summary>
        /// Системный язык.
        /// </summary>
        public string SystemLanguage
        {
            get
            {
                return Application.systemLanguage.ToString();
            }
        }

        /// <summary>
        /// Current language name.
        /// </summary>
        private string currentLanguage = string.Empty;

        /// <summary>
        /// Активный язык.
        /// </summary>
        public string CurrentLanguage
        {
            get
            {
                if (!string.IsNullOrEmpty(currentLanguage))
                {
                    return currentLanguage;
                }

                if (doUseSystemLanguage && AvailableLanguages.Contains(SystemLanguage))
                {
                    currentLanguage = SystemLanguage; // Язык по умолчанию - язык устройства.
                }
                else if (AvailableLanguages.ElementAtOrDefault(defaultLanguageIndex) != null)
                {
                    currentLanguage = AvailableLanguages[defaultLanguageIndex]; // Язык по умолчанию - индекс.
                }

                return currentLanguage;
            }
            set
            {
                if (currentLanguage == value || !AvailableLanguages.Contains(value))
                {
                    return;	// Выход из функции если значение не изменилось, не правильно или не является доступным.
                }

                currentLanguage = value; // Задаем установанный язык. Устанавливаем как активный.
                OnChangeLanguage.Invoke(currentLanguage);
            }
        }

        /// <summary>
        /// Список доступных языков.
        /// </summary>
        public List<string> AvailableLanguages
        {
            get
            {
                if (Project == null)
                {
                    return new List<string>(); ;
                }

                return Project.Languages;
            }
        }

        /// <summary>
        /// Локализация выбранного языка в игре класса.
        /// </summary>
        [Serializable]
        public class EventLanguage : UnityEngine.Events.UnityEvent<string> { }

        /// <summary>
        /// Обработчик события изменения языка в игре.
        /// </summary>
        public EventLanguage OnChangeLanguage = new EventLanguage();

        /// <summary>
        /// Относительный путь к ресурсам.
        /// </summary>
        [SerializeField]
        [Tooltip("Относительный путь к ресурсам.")]
        private string localFolder = string.Empty;

        /// <summary>
        /// Относительный путь к ресурсам.
        /// </summary>
        public string LocalFolder
        {
            get
            {
                return localFolder;
            }
        }

        /// <summary>
        /// Проект локализации.
        /// </summary>
        public Project Project
        {
            get
            {
                return project;
            }
            set
            {
                project = value;
                UpdateKeys(project);
            }
        }

        /// <summary>
        /// Инициализация объекта.
        /// </summary>
        /// <param name="project">Проект локализации.</param>
        /// <param name="doUseSystemLanguage">Использовать язык системы.</param>
        /// <returns>Выполнение функции прошла успешно, инициализация выполнена верно.</returns>
        public static bool Initialize(Project project, bool doUseSystemLanguage)
        {
            instance.project = project;
            instance.doUseSystemLanguage = doUseSystemLanguage;

            instance.isInitialize = true;
            return instance.isInitialize;
        }

        /// <summary>
        /// Текст адаптированный к текущему языку.
        /// </summary>
        /// <param name="keyName">Название ключа.</param>
        /// <returns>Адаптированный к текущему языку текст.</returns>
        public string GetText(string keyName)
        {
            return GetKeyValue(KeysText, CurrentLanguage, keyName);
        }

        /// <summary>
        /// Путь к изображению адаптированному к текущему языку.
        /// </summary>
        /// <param name="keyName">Название ключа.</param>
        /// <returns>Адаптированный к текущему языку путь к изображению.</returns>
        public string GetTexturePath(string keyName)
        {
            return GetKeyValue(KeysTexture, CurrentLanguage, keyName);
        }

        /// <summary>
        /// Изображение адаптированное к текущему языку.
        /// </summary>
        /// <param name="keyName">Название ключа.</param>
        /// <returns>Адаптированное к текущему языку изображение.</returns>
        public Texture GetTexture(string keyName)
        {
            return Resources.Load<Texture>(GetTexturePath(keyName));
        }

        /// <summary>
        /// Спрайт из изображения адаптированного к текущему языку.
        /// </summary>
        /// <param name="keyName">Название ключа.</param>
        /// <returns>Адаптированный к текущему языку спрайт.</returns>
        public Sprite GetSprite(string keyName)
        {
            var texture = GetTexture(keyName) as Texture2D;
            if (texture == null)
            {
                return null;
            }

            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one * 0.5f);
        }

        /// <summary>
        /// Путь к аудио адаптированному к текущему языку.
        /// </summary>
        /// <param name="keyName">Название ключа.</param>
        /// <returns>Адаптированный к текущему языку путь к аудио.</returns>
        public string GetSoundPath(string keyName)
        {
            return GetKeyValue(KeysSound, CurrentLanguage, keyName);
        }

        /// <summary>
        /// Аудио адаптированное к текущему языку.
        /// </summary>
        /// <param name="keyName">Название ключа.</param>
        /// <returns>Адаптированное к текущему языку аудио.</returns>
        public AudioClip GetSound(string keyName)
        {
            return Resources.Load<AudioClip>(GetSoundPath(keyName));
        }

        /// <summary>
        /// Значение заданного ключа в текущей специфике языка.
        /// </summary>
        /// <param name="keyDict">Список всех ключей локализации указаной категории.</param>
        /// <param name="language">Значение текущего языка в игре.</param>
        /// <param name="keyName">Название ключа.</param>
        /// <returns>Значение указанного ключа.</returns>
        private static string GetKeyValue(Dictionary<string, KeyData[]> keyDict, string language, string keyName)
        {
            if (keyDict == null)
            {
                Debug.LogWarning("Список ключей пуст.");
                return string.Empty;
            }

            if (!keyDict.ContainsKey(keyName)) // Если ключ не существует, выводит сообщение.
            {
                Debug.LogWarning(string.Format("Ключ '{0}' не найден.", keyName));
                return string.Empty;
            }

            KeyData[] keyData = keyDict[keyName]; // Данные ключа.
            if (string.IsNullOrEmpty(language)) // Если язык не установлен.
            {
                Debug.LogWarning("Язык не задан.");
                return string.Empty;
            }

            KeyData key = keyData.FirstOrDefault(data => data.Language == language);
            if (key != null)
            {
                return key.Value;
            }

            Debug.LogWarning(string.Format("Значение ключа '{0}' не установлено для текущего языка.", keyName));
            return string.Empty;
        }

        /// <summary>
        /// Возвращает список всех ключей локализации указаной категории.
        /// </summary>
        /// <param name="project">Проект локализации.</param>
        /// <param name="type">Категория локализации.</param>
        /// <returns>Cписок ключей с языковой спецификацией.</returns>
        private static Dictionary<string, KeyData[]> GetCategoryKeys(Project project, ResourceType type)
        {
            if (project == null)
            {
                return null;
            }

            var keys = new Dictionary<string, KeyData[]>();

            foreach (var group in project.Groups)
            {
                if (group.Type == type)
                {
                    foreach (var key in group.Keys)
                    {
                        keys.Add(key.Name, key.Data.ToArray());
                    }
                }
            }

            return keys;
        }

        /// <summary>
        /// Обновить ключи всех категорий.
        /// </summary>
        private void UpdateKeys(Project project)
        {
            keysText = GetCategoryKeys(project, ResourceType.TEXT);
            keysTexture = GetCategoryKeys(project, ResourceType.TEXTURE);
            keysSound = GetCategoryKeys(project, ResourceType.AUDIO);
        }
    }
}
