/*
 * Base class for the menus. Open and Close do nothing unless a subclass overrides them.
 */
using UnityEngine;

namespace Basketball
{
    public class MenuController : MonoBehaviour
    {
        public virtual void Open() { }
        public virtual void Close() { }
    }
}
