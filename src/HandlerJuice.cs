/*
 * Passes a click on to a TrayObject so the tray queues an order as if it had been tapped.
 */
using UnityEngine;

public class HandlerJuice : MonoBehaviour
{
    [SerializeField]
    private TrayObject tray;

    private TrayObject Tray
    {
        get
        {
            // When no tray is assigned, falls back to the TrayObject on the parent and caches it.
            if (tray == null)
            {
                tray = transform.parent.GetComponent<TrayObject>();
            }

            return tray;
        }
        set
        {
            tray = value;
        }
    }

    public void Click()
    {
        if(Tray != null)
        {
            Tray.SimulateClick();
        }
    }
}
