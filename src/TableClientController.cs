/*
 * Runs a table client's service cycle on top of ClientController. After appearing, the client
 * waits for the menu, then for its orders, then for the check. WaiterArrived dispatches each
 * waiter visit on CurrentState, and each step applies MoodFromWaiter through UpdateMood and posts
 * notifications for other systems. Orders move from the client's list to completeOrders as the
 * inventory supplies them. When none remain, Paying starts, and the check step adds the summed
 * final costs to the level money before Leaving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TableClientController : ClientController, IClientController
{
    public TableClientController()
    {
    }

    public override void Init(Client client)
    {
        base.Init(client);
    }

    /// <summary>
    /// Ignores the visit unless a client is present, has appeared, is not leaving and is clickable.
    /// States other than the three waits do nothing.
    /// </summary>
    public override void WaiterArrived()
    {
        if (CurrentClient == null)
        {
            return;
        }
        if (!isAppeared)
        {
            return;
        }
        if (IsLeaving)
        {
            return;
        }
        if (!Clickable)
        {
            return;
        }
        switch (CurrentState)
        {
            case ClientController.State.WaitForMenu:
                {
                    WaitForMenuAction();
                    break;
                }
            case ClientController.State.WaitForOrder:
                {
                    WaitForOrderAction();
                    break;
                }
            case ClientController.State.WaitForCheck:
                {
                    WaitForCheckAction();
                    break;
                }
            default:
                {
                    return;
                }
        }
    }

    /// <summary>
    /// Sums GetFinalCost over the completed orders. For example, orders costing 30 and 12 add 42 to
    /// MoneyLevel and show a success effect for 42.
    /// </summary>
    public override void TakePayment()
    {
        int payment = 0;
        int count = base.completeOrders.Count;
        for (int i = 0; i < count; i++)
        {
            payment = payment + base.completeOrders[i].ingredient.GetFinalCost();
        }
        LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel =
            LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel + payment;
        LocalSingletonBehaviour<EffectsManager>.I.SuccessOrder(this, payment);
    }

    public override void OnAppear()
    {
        base.OnAppear();
        base.StartCoroutine(OnAppearDelay());
        base.ShowMoodMeter(true);
    }

    /// <summary>
    /// Shows an empty bubble, then enters WaitForMenu after 0.05 s.
    /// </summary>
    private IEnumerator OnAppearDelay()
    {
        bubble.Show(null, BubbleController.Type.None);
        yield return new WaitForSeconds(0.05f);
        CurrentState = ClientController.State.WaitForMenu;
    }

    /// <summary>
    /// Marks every order as revealed at order time.
    /// </summary>
    protected override void OnOrder()
    {
        foreach (ClientOrder order in CurrentClient.Orders)
        {
            order.Revealed = true;
        }
    }

    public void WaitForMenuAction()
    {
        if (!isAppeared)
        {
            return;
        }
        // IsOrdering prevents a repeated menu delivery from starting a second Ordering coroutine.
        if (IsOrdering)
        {
            return;
        }
        IsOrdering = true;
        PlayPlayRandomSfxMenuGived();

        NotificationCenter.DefaultCenter().PostNotification(this, "OnMenuGived", clientTable);
        base.StartCoroutine(Ordering());
        UpdateMood(CurrentClient.MoodFromWaiter, false);
    }

    public void WaitForOrderAction()
    {
        // Completes at most one order per visit. The first order found in the inventory is moved,
        // and the method returns at once, so the foreach does not continue over the changed list.
        foreach (ClientOrder order in CurrentClient.Orders)
        {
            if (LocalSingletonBehaviour<InventoryManager>.I.Contains(order.ingredient))
            {
                CurrentClient.Orders.Remove(order);
                base.completeOrders.Add(order);

                PlayPlayRandomSfxOrderComplete();

                NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderCompleted", order);
                NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderCompletedClientReturn", clientTable);
                NotificationCenter.DefaultCenter().PostNotification(this, "RemoveFromInventory", order.ingredient);

                UpdateMood(CurrentClient.MoodFromWaiter, false);

                // Re-shows the remaining orders with the bubble type cast from their count, so 2
                // left shows type 2. An empty list starts Paying instead.
                if (CurrentClient.Orders.Count > 0)
                {
                    bubble.Show(CurrentClient.Orders, (BubbleController.Type)CurrentClient.Orders.Count);
                }
                else
                {
                    base.StartCoroutine(Paying());
                }
                return;
            }
        }
    }

    public void WaitForCheckAction()
    {
        // State None is set below once payment is taken, so a repeated visit does nothing.
        if (CurrentState == ClientController.State.None)
        {
            return;
        }
        base.StartCoroutine(Leaving());

        PlayPlayRandomSfxMoneyTaked();

        NotificationCenter.DefaultCenter().PostNotification(this, "OnTakePayment");
        // Payment is taken and the state set to None before tips and mood, so a second click hits
        // the None guard.
        TakePayment();
        bubble.HideCash();
        CurrentState = ClientController.State.None;
        TryDropTips();
        UpdateMood(CurrentClient.MoodFromWaiter, false);
    }

    public void WaitForOrderActionCheat()
    {
        if (CurrentClient == null)
        {
            return;
        }
        // Iterates over a copy so orders can be removed from the client's list during the loop.
        // Every order completes without an inventory check.
        foreach (ClientOrder order in new List<ClientOrder>(CurrentClient.Orders))
        {
            CurrentClient.Orders.Remove(order);
            base.completeOrders.Add(order);
            NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderCompleted", order);
            UpdateMood(CurrentClient.MoodFromWaiter, false);
            // True only after the last order is removed, so Paying starts once.
            if (CurrentClient.Orders.Count.Equals(0))
            {
                base.StartCoroutine(Paying());
            }
        }
    }
}
