using System;
using System.Collections;
using UnityEngine;

namespace RENDATIA
{
    /// <summary>
    /// Открывает и закрывает окна сцены, найденные по имени объекта.
    /// </summary>
    public class RENDATIA_WindowManager : LocalSingletonBehaviour<RENDATIA_WindowManager>
    {
        /// <summary>
        /// Время открытия и закрытия окна в секундах реального времени.
        /// </summary>
        [SerializeField]
        private float transitionTime = 0.25f;

        /// <summary>
        /// Открыть окно: оно включается сразу, после открытия вызывается onAfterOpen.
        /// </summary>
        /// <param name="onBeforeOpen">Вызывается до открытия, когда окно уже включено.</param>
        /// <param name="onAfterOpen">Вызывается после открытия.</param>
        /// <param name="name">Имя окна.</param>
        /// <param name="immediately">Открыть без задержки.</param>
        /// <param name="modal">Окно-диалог; ввод сцены здесь не перехватывается.</param>
        /// <param name="closeOthers">Вызывающий код всегда передает false; не поддерживается.</param>
        /// <param name="priority">Приоритет: окно ложится поверх окон с меньшим приоритетом.</param>
        public void OpenWindow(Action onBeforeOpen, Action onAfterOpen, string name, bool immediately = false, bool modal = false, bool closeOthers = false, int priority = 0)
        {
            var window = FindWindow(name);
            if (window == null)
            {
                Debug.LogWarning(string.Format("Window {0} not found.", name));
                return;
            }

            StopTransition(window);
            window.gameObject.SetActive(true);

            if (onBeforeOpen != null)
            {
                onBeforeOpen();
            }

            window.Priority = priority;
            SortWindow(window);
            window.State = RENDATIA_BaseWindow.WindowState.Opening;
            window.Transition = StartCoroutine(Transit(window, immediately, RENDATIA_BaseWindow.WindowState.Open, onAfterOpen));
        }

        /// <summary>
        /// Закрыть окно: после закрытия оно выключается и вызывается onAfterClose. Закрытое окно не трогается.
        /// </summary>
        /// <param name="onBeforeClose">Вызывается до закрытия.</param>
        /// <param name="onAfterClose">Вызывается после закрытия.</param>
        /// <param name="name">Имя окна.</param>
        /// <param name="immediately">Закрыть без задержки.</param>
        /// <param name="modal">Окно-диалог; ввод сцены здесь не перехватывается.</param>
        public void CloseWindow(Action onBeforeClose, Action onAfterClose, string name, bool immediately = false, bool modal = false)
        {
            var window = FindWindow(name);
            if (window == null || window.State == RENDATIA_BaseWindow.WindowState.Closed || window.State == RENDATIA_BaseWindow.WindowState.Closing)
            {
                return;
            }

            StopTransition(window);

            if (onBeforeClose != null)
            {
                onBeforeClose();
            }

            window.State = RENDATIA_BaseWindow.WindowState.Closing;
            window.Transition = StartCoroutine(Transit(window, immediately, RENDATIA_BaseWindow.WindowState.Closed, onAfterClose));
        }

        /// <summary>
        /// Объект окна.
        /// </summary>
        public GameObject GetWindow(string name)
        {
            var window = FindWindow(name);
            return window == null ? null : window.gameObject;
        }

        public bool IsOpen(string name)
        {
            return IsInState(name, RENDATIA_BaseWindow.WindowState.Open);
        }

        public bool IsOpening(string name)
        {
            return IsInState(name, RENDATIA_BaseWindow.WindowState.Opening);
        }

        public bool IsClosing(string name)
        {
            return IsInState(name, RENDATIA_BaseWindow.WindowState.Closing);
        }

        public bool IsOpenOrOpening(string name)
        {
            return IsOpen(name) || IsOpening(name);
        }

        private bool IsInState(string name, RENDATIA_BaseWindow.WindowState state)
        {
            var window = FindWindow(name);
            return window != null && window.State == state;
        }

        /// <summary>
        /// Окно ищется среди дочерних объектов менеджера, включая выключенные.
        /// </summary>
        private RENDATIA_BaseWindow FindWindow(string name)
        {
            foreach (var child in GetComponentsInChildren<Transform>(true))
            {
                if (child.name == name)
                {
                    return child.GetComponent<RENDATIA_BaseWindow>();
                }
            }

            return null;
        }

        /// <summary>
        /// Ставит окно последним среди соседей, но перед открытыми окнами с большим приоритетом.
        /// </summary>
        private static void SortWindow(RENDATIA_BaseWindow window)
        {
            var windowTransform = window.transform;
            windowTransform.SetAsLastSibling();
            if (windowTransform.parent == null)
            {
                return;
            }

            var index = windowTransform.GetSiblingIndex();
            while (index > 0)
            {
                var other = windowTransform.parent.GetChild(index - 1).GetComponent<RENDATIA_BaseWindow>();
                if (other == null || other.State == RENDATIA_BaseWindow.WindowState.Closed || other.Priority <= window.Priority)
                {
                    break;
                }

                index--;
            }

            windowTransform.SetSiblingIndex(index);
        }

        private void StopTransition(RENDATIA_BaseWindow window)
        {
            if (window.Transition != null)
            {
                StopCoroutine(window.Transition);
                window.Transition = null;
            }
        }

        /// <summary>
        /// Ждет время перехода по реальному времени, чтобы окна работали и на паузе (timeScale 0).
        /// </summary>
        private IEnumerator Transit(RENDATIA_BaseWindow window, bool immediately, RENDATIA_BaseWindow.WindowState state, Action onAfter)
        {
            for (var time = 0f; !immediately && time < transitionTime; time += Time.unscaledDeltaTime)
            {
                yield return null;
            }

            window.State = state;
            window.Transition = null;
            if (state == RENDATIA_BaseWindow.WindowState.Closed)
            {
                window.gameObject.SetActive(false);
            }

            if (onAfter != null)
            {
                onAfter();
            }
        }
    }
}
