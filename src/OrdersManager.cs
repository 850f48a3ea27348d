/*
 * Keeps each client's current order list, keyed by the client's Index and fed by the OnOrderAdded
 * and OnOrderCompleted notifications. On an inventory update it highlights every client whose
 * revealed order needs an ingredient now held.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrdersManager : LocalSingletonBehaviour<OrdersManager>
{
  private Dictionary<int, List<ClientOrder>> orders = new Dictionary<int, List<ClientOrder>>();

  public void DoInit()
  {
    // The handler methods share the notification names; orders added before DoInit runs are never
    // tracked.
    NotificationCenter.DefaultCenter().AddObserver(this, "OnInventoryUpdate");
    NotificationCenter.DefaultCenter().AddObserver(this, "OnOrderAdded");
    NotificationCenter.DefaultCenter().AddObserver(this, "OnOrderCompleted");
  }

  private void OnOrderAdded(Notification notification)
  {
    int index = (notification.sender as ClientController).Index;
    List<ClientOrder> clientOrderList = notification.data as List<ClientOrder>;
    if (this.orders.ContainsKey(index))
      this.orders[index] = clientOrderList;
    else
      this.orders.Add(index, clientOrderList);
  }

  private void OnOrderCompleted(Notification notification)
  {
    int index = (notification.sender as ClientController).Index;
    ClientOrder clientOrder = notification.data as ClientOrder;
    // Needs an entry for this index from OnOrderAdded first; an unknown index makes the dictionary
    // lookup throw.
    this.orders[index].Remove(clientOrder);
  }

  private void OnInventoryUpdate(Notification notification)
  {
    List<Ingredient> ingredientList = notification.data as List<Ingredient>;
    ClientController clientController = null;
    foreach (int key in this.orders.Keys)
    {
      foreach (ClientOrder clientOrder in this.orders[key])
      {
        int count = ingredientList.Count;
        for (int index = 0; index < count; ++index)
        {
          // Matching is by SpriteId and skips unrevealed orders; a client with several matches is
          // highlighted once per match.
          if (clientOrder.ingredient.SpriteId.Equals(ingredientList[index].SpriteId) && clientOrder.Revealed)
          {
            clientController = LocalSingletonBehaviour<TablesManager>.I.FindCurrentClient(key);
            if ((bool) clientController)
              clientController.OnHighlightOnCurrentOrder();
          }
        }
      }
    }
  }
}
