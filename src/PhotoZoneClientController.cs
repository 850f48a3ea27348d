/*
 * Runs a photo-zone customer that skips the menu: on appear it goes straight to WaitForOrder with
 * its orders shown. Each waiter visit hands over one order found in the inventory. When none
 * remain, the monkey eats, a snapshot bubble appears, and the next visit calls the photo camera
 * and pauses mood decay. A SnapshotCamera notification then turns decay back on, adds 2 mood and
 * runs Snapshoting, which waits for the monkey to stand, drops tips, pays for completeOrders and
 * starts Leaving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PhotoZoneClientController : ClientController, IClientController
{
  [SerializeField]
  private MonkeyController monkeyController;
  [SerializeField]
  private PhotocameraObject photoCamera;
  [SerializeField]
  private PhotoZone photoZone;
  private int dropValue;
  private bool CanShapshot;
  private bool IsSnapshoting;

  public override void Init(Client client)
  {
    this.CanShapshot = false;
    this.isAppeared = false;
    this.IsSnapshoting = false;
    // Upgrade level 1 gives a tip of 25; any other level gives 50.
    if (LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Photozone") == 1)
      this.dropValue = 25;
    else
      this.dropValue = 50;
    base.Init(client);
    if (this.CurrentClient.Orders.Count > 0)
      this.CurrentClient.Orders[0].Revealed = true;
    // Registered on every Init. The handler reacts to any SnapshotCamera notification without
    // checking its sender.
    NotificationCenter.DefaultCenter().AddObserver(this, "SnapshotCamera");
  }

  public override void WaiterArrived()
  {
    if (this.CurrentClient == null || this.IsLeaving || (!this.isAppeared || !this.Clickable))
      return;
    if (this.CurrentState == ClientController.State.WaitForOrder)
      this.WaitForOrderAction();
  }

  private void SnapshotCamera(Notification notification)
  {
    this.UpdateMood(2, false);
    this.StartCoroutine(this.Snapshoting());
    NotificationCenter.DefaultCenter().PostNotification(this, "OnClientSnapshoted");
    this.IsMoodEnable = true;
  }

  /// <summary>
  /// Replaces the base OnAppear, so a different appear sound plays and the clients clock is not
  /// refreshed here.
  /// </summary>
  public override void OnAppear()
  {
    Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("photozone_customer_appear"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
    NotificationCenter.DefaultCenter().PostNotification(this, "OnClientAppear", this.clientTable);
    this.CurrentState = ClientController.State.WaitForOrder;
    this.bubble.Show(this.CurrentClient.Orders, BubbleController.Type.One);
    if (this.CurrentClient.Orders.Count > 0)
      this.CurrentClient.Orders[0].Revealed = true;
    this.ShowMoodMeter(true);
    NotificationCenter.DefaultCenter().PostNotification(this, "UpdateInventory");
    this.isAppeared = true;
  }

  private IEnumerator ShowSnapshotOrder()
  {
    this.bubble.Hide();
    this.monkeyController.Eat();
    while (this.monkeyController.IsEating)
      yield return null;
    this.bubble.Show(null, BubbleController.Type.Snapshot);
    NotificationCenter.DefaultCenter().PostNotification(this, "ClientReadyToSnapshot");
    this.CanShapshot = true;
  }

  private IEnumerator Snapshoting()
  {
    this.bubble.Hide();
    this.monkeyController.Stand();
    while (this.monkeyController.IsStanding)
      yield return null;
    // Set before Leaving starts so that WaiterArrived ignores further visits.
    this.IsLeaving = true;
    this.CurrentState = ClientController.State.None;
    this.bubble.Hide();
    this.bubble.HideCash();
    this.TryDropTips(this.dropValue);
    this.StartCoroutine(this.Leaving());
    this.UpdateMood(this.CurrentClient.MoodFromWaiter, false);
    NotificationCenter.DefaultCenter().PostNotification(this, "OnTakePayment");
    this.TakePayment();
  }

  public void TurnOff()
  {
    this.monkeyController.gameObject.SetActive(false);
    this.photoCamera.gameObject.SetActive(false);
    this.photoZone.enabled = false;
  }

  /// <summary>
  /// Sums GetFinalCost over the served orders, adds it to MoneyLevel and shows the payment effect;
  /// costs of 10 and 15, for example, add 25.
  /// </summary>
  public override void TakePayment()
  {
    int payment = 0;
    int count = this.completeOrders.Count;
    for (int index = 0; index < count; ++index)
      payment += this.completeOrders[index].ingredient.GetFinalCost();
    LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel += payment;
    LocalSingletonBehaviour<EffectsManager>.I.SuccessOrder(this, payment);
  }

  public void WaitForMenuAction()
  {
  }

  public void WaitForOrderAction()
  {
    if (this.CurrentClient.Orders.Count > 0)
    {
      // Only one order is handled per visit. The break right after Remove stops the enumerator
      // from moving on over the changed list.
      using (List<ClientOrder>.Enumerator enumerator = this.CurrentClient.Orders.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          ClientOrder current = enumerator.Current;
          if (LocalSingletonBehaviour<InventoryManager>.I.Contains(current.ingredient))
          {
            this.CurrentClient.Orders.Remove(current);
            this.completeOrders.Add(current);
            if (this.CurrentClient.Orders.Count <= 0)
              this.StartCoroutine(this.ShowSnapshotOrder());
            else
              this.bubble.Show(this.CurrentClient.Orders, BubbleController.Type.One);
            this.PlayPlayRandomSfxOrderComplete();
            NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderCompleted", current);
            NotificationCenter.DefaultCenter().PostNotification(this, "RemoveFromInventory", current.ingredient);
            this.UpdateMood(this.CurrentClient.MoodFromWaiter, false);
            break;
          }
        }
      }
    }
    else
    {
      // IsSnapshoting keeps repeated visits from sending more than one camera order.
      if (!this.CanShapshot || this.IsSnapshoting)
        return;
      this.IsSnapshoting = true;
      this.photoCamera.AddOrder();
      this.IsMoodEnable = false;
    }
  }

  public void WaitForCheckAction()
  {
  }

  public void WaitForOrderActionCheat()
  {
    // Enumerates a copy, so orders can be removed from the live list inside the loop.
    using (List<ClientOrder>.Enumerator enumerator = new List<ClientOrder>(this.CurrentClient.Orders).GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        ClientOrder current = enumerator.Current;
        this.CurrentClient.Orders.Remove(current);
        this.completeOrders.Add(current);
        this.PlayPlayRandomSfxOrderComplete();
        NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderCompleted", current);
        NotificationCenter.DefaultCenter().PostNotification(this, "RemoveFromInventory", current.ingredient);
        this.UpdateMood(this.CurrentClient.MoodFromWaiter, false);
      }
    }
    this.IsMoodEnable = false;
    this.StartCoroutine(this.Snapshoting());
    this.CurrentState = ClientController.State.None;
  }
}
