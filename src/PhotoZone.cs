/*
 * Marks where the waiter meets a client. When its order runs, the linked ClientController is told
 * the waiter has arrived, and the marker is freed a frame later.
 */
using System.Collections;
using UnityEngine;

public class PhotoZone : InteractiveObject
{
    [SerializeField]
    private ClientController clientController;

    [SerializeField]
    private SpriteRenderer spriteRenderer;

    public ClientController ClientController
    {
        get
        {
            return clientController;
        }

        set
        {
            clientController = value;
        }
    }

    protected override void Awake()
    {
        // Offsets the first marker by -420 in x and -110 in z from the zone.
        pointerVericalOffset = new Vector3(-420.0f, 0.0f, -110.0f);
        base.Awake();
    }

    protected override IEnumerator Processing()
    {
        if (clientController != null)
        {
            clientController.WaiterArrived();
        }

        yield return null;

        CleanPointer();
    }
}
