namespace Cyvatix.Core
{
    /// <summary>
    /// Глобальный синглтон, доступный через Instance.
    /// </summary>
    public class SingletonGlobal<T> : GlobalSingletonBehaviour<T> where T : GlobalSingletonBehaviour<T>
    {
        /// <summary>
        /// Точка доступа к объекту.
        /// </summary>
        public static T Instance
        {
            get
            {
                return I;
            }
        }
    }
}
