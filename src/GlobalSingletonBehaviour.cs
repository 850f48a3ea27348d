using UnityEngine;

/// <summary>
/// Синглтон на всё время игры: переживает загрузку сцен, а более поздняя копия уничтожает себя.
/// </summary>
public class GlobalSingletonBehaviour<T> : MonoBehaviour where T : GlobalSingletonBehaviour<T>
{
    /// <summary>
    /// Экземпляр. Null, пока объект не создан.
    /// </summary>
    public static T I { get; private set; }

    private void Awake()
    {
        if (I != null && I != this)
        {
            Destroy(gameObject);
            return;
        }

        I = (T)this;
        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
        if (I == this)
        {
            DoDestroy();
            I = null;
        }
    }

    /// <summary>
    /// Вызывается при уничтожении экземпляра.
    /// </summary>
    public virtual void DoDestroy()
    {
    }
}
