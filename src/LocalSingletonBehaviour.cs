using UnityEngine;

/// <summary>
/// Синглтон в пределах сцены: I задаётся в Awake и очищается, когда объект уничтожен вместе со сценой.
/// </summary>
public class LocalSingletonBehaviour<T> : MonoBehaviour where T : LocalSingletonBehaviour<T>
{
    /// <summary>
    /// Экземпляр. Null, пока объект не создан.
    /// </summary>
    public static T I { get; private set; }

    private void Awake()
    {
        I = (T)this;
        DoAwake();
    }

    private void OnDestroy()
    {
        DoDestroy();

        if (I == this)
        {
            I = null;
        }
    }

    /// <summary>
    /// Вызывается из Awake, когда I уже задан.
    /// </summary>
    public virtual void DoAwake()
    {
    }

    /// <summary>
    /// Вызывается при уничтожении объекта.
    /// </summary>
    public virtual void DoDestroy()
    {
    }
}
