/*
 * Looks up the client controller seated at one of the scene's serialized tables by its index. Only
 * ClientTable and PhotoZone entries are checked, and other table types are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class TablesManager : LocalSingletonBehaviour<TablesManager>
{
	private ClientController currentClient;

	[SerializeField]
	private List<InteractiveObject> tables;
	public List<InteractiveObject> Tables
	{
		get { return tables; }
	}

	public override void DoAwake()
	{
		base.DoAwake();
	}
	
	/// <summary>
	/// Returns the first match in list order, or null when nothing matches. Either way,
	/// currentClient keeps the last controller inspected.
	/// </summary>
	public ClientController FindCurrentClient(int index)
	{
		for(int i = 0, len = tables.Count; i < len; i++)
		{
			var t = tables[i];
			if(t is ClientTable)
			{
				currentClient = ((ClientTable)t).ClientController;
				if(currentClient.Index == index)
				{
					return currentClient;
				}
			}
			if(t is PhotoZone)
			{
				currentClient = ((PhotoZone)t).ClientController;
				if(currentClient.Index == index)
				{
					return currentClient;
				}
			}
		}
		return null;
	}
}
