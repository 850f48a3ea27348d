/*
 * Demo that steps the interface language through LocalizationManager's list of available
 * languages, one step each time ChangeLanguage runs. On Start it shows the system locale in an
 * optional Text.
 */
using Cyvatix.Localization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Cyvatix.Examples
{
	/// <summary>
	/// Пример переключения доступных языков по кругу.
	/// </summary>
    public class DemoLocalizationManager : MonoBehaviour
    {
        [SerializeField]
        private Text m_systemLang;

        public void ChangeLanguage()
        {
            // Получаем список доступных языков
            List<string> availableLanguages = LocalizationManager.Instance.AvailableLanguages;

            // Если чего-то нет - выходим
            if (availableLanguages.Count <= 0)
                return;

            // Получаем текущий язык
            string curLocale = LocalizationManager.Instance.CurrentLanguage;

            // Получаем следующий язык (приводим к кольцу)
            int i = availableLanguages.IndexOf(curLocale);
            // Example: with [en, ru, de] and de current, IndexOf gives 2, i becomes 3 and wraps to
            // 0, so en is picked. A current language that is not in the list gives -1 and also
            // lands on the first entry.
            i++;
            if (i >= availableLanguages.Count)
                i = 0;

            // Устанавливаем следующий язык
            LocalizationManager.Instance.CurrentLanguage = availableLanguages[i];
        }

        void Start()
        {
            // The label is optional, and without it Start does nothing.
            if (m_systemLang != null)
                m_systemLang.text = "System Locale: " + LocalizationManager.Instance.SystemLanguage;
        }
    }
}
