using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Объекты пула интерфейса.
/// </summary>
public enum UIPoolingObject
{
    UIAchievement
}

/// <summary>
/// Пул объектов сцены: выдаёт активные копии префабов и принимает их обратно для повторного использования.
/// </summary>
public class ObjectPool : LocalSingletonBehaviour<ObjectPool>
{
    /// <summary>
    /// Префабы, индекс - номер, который передают вызывающие.
    /// </summary>
    [SerializeField]
    private GameObject[] items;

    /// <summary>
    /// Префабы интерфейса, индекс - значение UIPoolingObject.
    /// </summary>
    [SerializeField]
    private GameObject[] uiItems;

    /// <summary>
    /// Свободные копии каждого префаба.
    /// </summary>
    private readonly Dictionary<GameObject, List<GameObject>> freeItems = new Dictionary<GameObject, List<GameObject>>();

    /// <summary>
    /// Префаб каждой выданной копии.
    /// </summary>
    private readonly Dictionary<GameObject, GameObject> prefabs = new Dictionary<GameObject, GameObject>();

    public GameObject GetItem(int index)
    {
        return GetItem(items[index], transform);
    }

    public GameObject GetItem(int index, Transform parent)
    {
        return GetItem(items[index], parent);
    }

    public GameObject GetItem(UIPoolingObject type, Transform parent)
    {
        return GetItem(uiItems[(int)type], parent);
    }

    /// <summary>
    /// Вернуть объект в пул.
    /// </summary>
    public void FreeItem(GameObject item)
    {
        item.SetActive(false);

        GameObject prefab;
        if (prefabs.TryGetValue(item, out prefab))
        {
            freeItems[prefab].Add(item);
        }
    }

    /// <summary>
    /// Вернуть объект в пул под указанного родителя.
    /// </summary>
    public void FreeItem(GameObject item, Transform parent)
    {
        item.transform.SetParent(parent);
        FreeItem(item);
    }

    private GameObject GetItem(GameObject prefab, Transform parent)
    {
        List<GameObject> free;
        if (!freeItems.TryGetValue(prefab, out free))
        {
            free = new List<GameObject>();
            freeItems[prefab] = free;
        }

        GameObject item;
        if (free.Count > 0)
        {
            item = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
            item.transform.SetParent(parent);
        }
        else
        {
            item = Instantiate(prefab, parent);
            prefabs[item] = prefab;
        }

        item.SetActive(true);
        return item;
    }
}
