using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Cyvatix.Localization
{
    /// <summary>
    /// Класс сохранения проекта локализации.
    /// </summary>
    [Serializable]
    public class Project : ScriptableObject
    {
        /// <summary>
        /// Список ключей.
        /// </summary>
        private List<Key> m_keys = null;

        /// <summary>
        /// Get all keys.
        /// </summary>
        public List<Key> Keys
        {
            get
            {
                if (m_keys == null)
                {
                    m_keys = Groups.SelectMany(group => group.Keys).ToList();
                }
                return m_keys;
            }
        }

        /// <summary>
        /// Локализируемые языки.
        /// </summary>
        public List<string> Languages;

        /// <summary>
        /// Группы.
        /// </summary>
        public List<Group> Groups;

        /// <summary>
        /// Default constructor. Ready for use.
        /// </summary>
        public Project()
        {
            Groups = new List<Group>();
            Languages = new List<string>();
        }

        /// <summary>
        /// Задает данные проекта.
        /// </summary>
        /// <param name="project">Project local.</param>
        public void SetData(Project project)
        {
            Groups = new List<Group>(project.Groups);
            Languages = new List<string>(project.Languages);
            m_keys = null;
        }
    }
}
