using UnityEngine;

namespace RENDATIA
{
    /// <summary>
    /// Окно, которым управляет RENDATIA_WindowManager.
    /// </summary>
    public class RENDATIA_BaseWindow : MonoBehaviour
    {
        /// <summary>
        /// Состояние окна.
        /// </summary>
        internal enum WindowState
        {
            Closed,
            Opening,
            Open,
            Closing
        }

        /// <summary>
        /// Приоритет, с которым окно открыто: окно с большим приоритетом лежит поверх.
        /// </summary>
        public int Priority;

        internal WindowState State;

        /// <summary>
        /// Текущее открытие или закрытие.
        /// </summary>
        internal Coroutine Transition;
    }
}
