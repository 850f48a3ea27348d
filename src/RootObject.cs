using UnityEngine;

// ----------------------------------------------------------------------------------------------------
//  * RootObject сущность, назначение - наследуя её можно присвоить любой объект в иерархии, который   *
//  * будет доинен с другими объектами при помощи свойства y объекта.                                  *
// ----------------------------------------------------------------------------------------------------
public class RootObject : MonoBehaviour
{
    // Свойства
    [SerializeField]
    protected GameObject pivotSort;

    public float zOffset = 0;

    // Методы

    protected virtual void Start()
    {
        Sort();
    }

    public virtual void Sort()
    {
        if (pivotSort != null)
        {
            transform.position = new Vector3(transform.position.x, Utils.SortSprite(pivotSort.transform.position.z) + zOffset, transform.position.z);

        }
        else
        {
            transform.position = new Vector3(transform.position.x, Utils.SortSprite(transform.position.z) + zOffset, transform.position.z);
        }
    }
}
