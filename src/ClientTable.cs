/*
 * Table the waiter walks to: processing tells the seated client's controller the waiter has
 * arrived, then clears the pointer one frame later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class ClientTable : InteractiveObject {
	bool isReserved;
	[SerializeField] ClientController clientController;

	public ClientController ClientController { get { return clientController; } set { clientController = value; } }

	protected override void Awake () {
		// Assigned before base.Awake runs, so the base setup already sees this offset.
		pointerVericalOffset = new Vector3(80, 0, 50);
		base.Awake ();
	}

    protected override IEnumerator Processing () {
		if (ClientController != null) {
			ClientController.WaiterArrived();
		}
		yield return null;
		CleanPointer();
	}
}
