using System.Collections;
using UnityEngine;

/// <summary>
/// Возвращает объект в пул через заданное время.
/// </summary>
public class DelayUnloadFromPool : MonoBehaviour
{
    /// <summary>
    /// Задержка в секундах.
    /// </summary>
    [SerializeField]
    private float delay = 2f;

    public void StartDelay()
    {
        StartCoroutine(Unload());
    }

    private IEnumerator Unload()
    {
        yield return new WaitForSeconds(delay);
        LocalSingletonBehaviour<ObjectPool>.I.FreeItem(gameObject);
    }
}
