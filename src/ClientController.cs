/*
 * Drives one seat's customer through a visit. Init resets the seat for a Client and starts two
 * coroutines side by side: Appearing, which calls OnAppear once the appear animation ends, and
 * Processing, which drains mood over time and starts an angry exit at zero. Button handlers then
 * move the visit along: b_GiveMenu runs Ordering, b_CompleteOrders moves the orders into
 * completeOrders and starts Paying, and b_TakePayment starts Leaving and calls the subclass's
 * TakePayment. Every regular mood change goes through UpdateMood, which also restarts the decay
 * timer. IsReserved and CurrentClient mark the seat as occupied, and OnLeave, Kick or the angry
 * exit clear them.
 */
using UnityEngine;

public abstract class ClientController : RootObject
{
  public enum State
  {
    None = 0,
    WaitForMenu = 1,
    Ordering = 2,
    WaitForOrder = 3,
    WaitForCheck = 4,
    Leaving = 5,
  }

  public string tagTable = "L";
  /// <summary>
  /// Set by Ordering, OnPay and b_TakePayment; OnPreAngryLeave reads it to choose between hiding
  /// the cash bubble and hiding the regular bubble.
  /// </summary>
  public ClientController.State CurrentState;
  protected Client currClient;
  public bool Clickable = true;
  [SerializeField]
  private int index;
  [SerializeField]
  private MoodMeter moodMeter;
  [SerializeField]
  protected Animator animator;
  [SerializeField]
  protected BubbleController bubble;
  public GameObject PointDrop;
  public GameObject MainParent;
  public GameObject SuccessTipPoint;
  /// <summary>
  /// Seconds counted toward the next one-point mood drop in Processing. Every UpdateMood call and
  /// the firework handler reset it to zero, so any mood change restarts the countdown.
  /// </summary>
  private float downTimeMood;
  private AchievmentInfo achievmentInfo;
  [SerializeField]
  protected InteractiveObject clientTable;
  private ParticleSystem clientParticleSystem;
  public bool isAppeared;
  /// <summary>
  /// Orders already served this visit. TakePayment in subclasses totals them, so the list must be
  /// filled before payment; only OnLeave, Kick and the angry exit clear it.
  /// </summary>
  protected System.Collections.Generic.List<ClientOrder> completeOrders = new System.Collections.Generic.List<ClientOrder>();
  protected bool IsLeaving;
  protected bool IsMoodEnable = true;
  protected bool IsOrdering;
  /// <summary>
  /// Copy of the client's Type taken in Init. It builds animator state names such as
  /// Client03_Leaving and stays usable after CurrentClient is set to null.
  /// </summary>
  private int cachedClientType;
  /// <summary>
  /// Makes the angry sound play once each time mood falls below 3; it is rearmed when mood climbs
  /// back to 3 or more.
  /// </summary>
  private bool isAngryMoodStarted;

  public Client CurrentClient
  {
    get
    {
      return this.currClient;
    }
    set
    {
      this.currClient = value;
    }
  }

  /// <summary>
  /// Fetches the Animator component lazily when the serialized reference is empty.
  /// </summary>
  protected Animator Animator
  {
    get
    {
      if (this.animator == null)
        this.animator = this.GetComponent<Animator>();
      return this.animator;
    }
    set
    {
      this.animator = value;
    }
  }

  public int Index
  {
    get
    {
      return this.index;
    }
  }

  public bool IsReserved { get; set; }

  /// <summary>
  /// The handler methods further down carry the same names as these three notifications.
  /// </summary>
  private void Awake()
  {
    this.achievmentInfo = new AchievmentInfo("servecustomers", 1, false, 1);
    this.Animator = this.GetComponent<Animator>();
    this.clientParticleSystem = this.GetComponent<ParticleSystem>();
    this.moodMeter.Show(false);
    this.IsReserved = false;
    NotificationCenter.DefaultCenter().AddObserver(this, "OnFireworkBlownUp");
    NotificationCenter.DefaultCenter().AddObserver(this, "OnInventoryUpdate");
    NotificationCenter.DefaultCenter().AddObserver(this, "OnUpdateMoodCustomers");
  }

  /// <summary>
  /// Prepares the seat for a new client. StopAllCoroutines runs first, so a Processing, Leaving or
  /// OnAngryLeave coroutine left from an earlier client on this controller cannot act on the new
  /// one. UpdateMood(0, false) redraws the meter and bubble for the starting mood without playing a
  /// change.
  /// </summary>
  public virtual void Init(Client client)
  {
    this.StopAllCoroutines();
    this.isAngryMoodStarted = false;
    this.IsLeaving = false;
    this.IsOrdering = false;
    this.IsReserved = true;
    this.isAppeared = false;
    this.CurrentClient = client;
    this.UpdateMood(0, false);
    this.cachedClientType = this.CurrentClient.Type;
    // The animator controller is chosen by client type and by the world number of the current
    // level.
    this.Animator.runtimeAnimatorController = LocalSingletonBehaviour<ResourcesManager>.I.GetClientAnimator(this.cachedClientType, GlobalSingletonBehaviour<TransitionManager>.I.GetWorldNum(LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number));
    NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderAdded", client.Orders);
    this.Animator.SetBool("LeavingAngry", false);
    this.Animator.SetTrigger("Appearing");
    // Both coroutines run at once, so Processing starts draining mood while the appear animation
    // is still playing.
    this.StartCoroutine(this.Appearing());
    this.StartCoroutine(this.Processing());
  }

  public abstract void WaiterArrived();

  public void OnHighlightOnCurrentOrder()
  {
    this.bubble.LightOnOrder();
  }

  public void OnHighlightOffCurrentOrder()
  {
    this.bubble.LightOffOrder();
  }

  /// <summary>
  /// Tips drop only at mood 5 or above; at mood 4, for example, nothing drops.
  /// </summary>
  public void TryDropTips()
  {
    if (this.CurrentClient.Mood < 5)
      return;
    LocalSingletonBehaviour<EffectsManager>.I.DropCoin(this);
  }

  public void TryDropTips(int value)
  {
    LocalSingletonBehaviour<EffectsManager>.I.DropCoin(this, value);
  }

  /// <summary>
  /// Adds delta to the client's mood, redraws the meter and plays the up or down effect by the sign
  /// of delta. The bubble turns angry below 3 and neutral otherwise. The animator's Mood parameter
  /// and the Idle trigger are pushed only when IsTime is true, which is the timed drop from
  /// Processing. Example: mood 3 with delta -1 gives 2, plays the angry sound once and shows the
  /// angry bubble.
  /// </summary>
  protected void UpdateMood(int delta, bool IsTime)
  {
    // Returns early on an empty seat, so broadcast mood updates only change controllers that hold
    // a client.
    if (this.CurrentClient == null)
      return;
    this.downTimeMood = 0.0f;
    this.CurrentClient.Mood += delta;
    this.moodMeter.UpdateVisuals(this.CurrentClient.Mood);
    if (delta > 0)
      this.moodMeter.MoodUp();
    if (delta < 0)
      this.moodMeter.MoodDown();
    if (this.CurrentClient.Mood < 3)
    {
      if (!this.isAngryMoodStarted)
      {
        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("customer_to_angry"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
        this.isAngryMoodStarted = true;
      }
      this.bubble.SetAngryBubble();
    }
    else
    {
      this.isAngryMoodStarted = false;
      this.bubble.SetNeutralBubble();
    }
    if (!IsTime)
      return;
    this.Animator.SetInteger("Mood", this.CurrentClient.Mood);
    this.Animator.SetTrigger("Idle");
  }

  protected void ShowMoodMeter(bool show)
  {
    this.moodMeter.Show(show);
  }

  protected void PlayPlayRandomSfxOrderComplete()
  {
    // Random.Range with integer bounds excludes the upper bound, so this picks 1 to 5, and the
    // format pads it to two digits, e.g. waiter_bring03.
    Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx(string.Format("waiter_bring{0:00}", UnityEngine.Random.Range(1, 6))), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
  }

  protected void PlayPlayRandomSfxMenuGived()
  {
    Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx(string.Format("waiter_menu_give{0:00}", UnityEngine.Random.Range(1, 6))), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
  }

  protected void PlayPlayRandomSfxMoneyTaked()
  {
    Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx(string.Format("waiter_money_take{0:00}", UnityEngine.Random.Range(1, 6))), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
  }

  private void PlayRandomSfx(AudioClip[] arrayClips, int indexStart, int indexEnd)
  {
    // The integer overload excludes indexEnd, so the highest index picked is indexEnd minus one.
    Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(arrayClips[UnityEngine.Random.Range(indexStart, indexEnd)], Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
  }

  private void OnInventoryUpdate(Notification notification)
  {
    this.OnHighlightOffCurrentOrder();
  }

  /// <summary>
  /// Acts only while a client sits here. It drops coins worth the notification's int payload,
  /// forces mood to 9 and restarts the decay timer directly, without going through UpdateMood or
  /// its angry-sound logic.
  /// </summary>
  private void OnFireworkBlownUp(Notification notification)
  {
    if (this.CurrentClient == null || !this.IsReserved)
      return;
    LocalSingletonBehaviour<EffectsManager>.I.DropCoin(this, (int) notification.data);
    this.CurrentClient.Mood = 9;
    this.moodMeter.UpdateVisuals(9);
    this.moodMeter.MoodUp();
    this.bubble.SetNeutralBubble();
    this.Animator.SetInteger("Mood", this.CurrentClient.Mood);
    this.Animator.SetTrigger("Idle");
    this.downTimeMood = 0.0f;
  }

  /// <summary>
  /// Applies the int payload of another controller's Leaving broadcast. The sender check stops a
  /// happy leaver from raising its own mood.
  /// </summary>
  private void OnUpdateMoodCustomers(Notification notification)
  {
    if (notification.sender == this)
      return;
    this.UpdateMood((int) notification.data, false);
  }

  /// <summary>
  /// Called by Appearing when the appear animation ends. isAppeared is the flag that lets
  /// WaiterArrived in PhotoZoneClientController respond.
  /// </summary>
  public virtual void OnAppear()
  {
    this.isAppeared = true;
    Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("customer_appear"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
    NotificationCenter.DefaultCenter().PostNotification(this, "OnClientAppear", this.clientTable);
    LocalSingletonBehaviour<ClocksController>.I.UpdateClients(LocalSingletonBehaviour<CustomerManager>.I.RemainedClients());
  }

  /// <summary>
  /// Ends Paying: shows the cash bubble and enters WaitForCheck, which OnPreAngryLeave checks.
  /// </summary>
  public void OnPay()
  {
    this.bubble.Show(null, BubbleController.Type.Cash);
    this.CurrentState = ClientController.State.WaitForCheck;
    NotificationCenter.DefaultCenter().PostNotification(this, "OnClientPay");
  }

  /// <summary>
  /// Last step of a happy exit, run by Leaving after the leave animation. It reports one served
  /// customer to the achievement and task listeners, frees the seat and refreshes the
  /// remaining-clients clock.
  /// </summary>
  public void OnLeave()
  {
    if (this.completeOrders != null)
      this.completeOrders.Clear();
    Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("customer_exit_happy"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
    NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", this.achievmentInfo);
    NotificationCenter.DefaultCenter().PostNotification(this, "ServeCustomersTask", 1);
    this.bubble.Clean();
    this.ClearSpriteRenderer();
    this.IsReserved = false;
    this.CurrentClient = null;
    LocalSingletonBehaviour<ClocksController>.I.UpdateClients(LocalSingletonBehaviour<CustomerManager>.I.RemainedClients());
  }

  /// <summary>
  /// Frees the seat at once, with no sound, no animation and no achievement or task messages.
  /// </summary>
  public void Kick()
  {
    this.completeOrders.Clear();
    this.bubble.Clean();
    this.ClearSpriteRenderer();
    this.IsReserved = false;
    this.ShowMoodMeter(false);
    this.CurrentClient = null;
  }

  /// <summary>
  /// Starts the angry exit when mood reaches zero. It clears the served orders and the bubble,
  /// hides the cash bubble instead of the regular one if the client was already waiting to pay,
  /// plays the particle burst and runs OnAngryLeave.
  /// </summary>
  public void OnPreAngryLeave()
  {
    Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("customer_exit_angry"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
    this.completeOrders.Clear();
    this.bubble.Clean();
    if (this.CurrentState == ClientController.State.WaitForCheck)
      this.bubble.HideCash();
    else
      this.bubble.Hide();
    this.ShowMoodMeter(false);
    this.clientParticleSystem.Play();
    this.StartCoroutine(this.OnAngryLeave());
  }

  /// <summary>
  /// Waits the client's TimeExitAngry, then polls until the animator enters ClientNN_LeavingAngry
  /// and again until it leaves it, so the seat is freed only after that clip finishes. The first
  /// remaining order is un-revealed before the client is dropped, and the sprite is cleared a
  /// second time 0.1 s later.
  /// </summary>
  public System.Collections.IEnumerator OnAngryLeave()
  {
    this.IsLeaving = true;
    this.Animator.SetBool("LeavingAngry", true);
    NotificationCenter.DefaultCenter().PostNotification(this, "NotToMissTask", false);
    yield return new WaitForSeconds(this.CurrentClient.TimeExitAngry);
    if (this.Animator == null)
      this.Animator = this.GetComponent<Animator>();
    while (!this.Animator.GetCurrentAnimatorStateInfo(0).IsName(string.Format("Client{0:00}_LeavingAngry", this.cachedClientType)))
      yield return null;
    while (this.Animator.GetCurrentAnimatorStateInfo(0).IsName(string.Format("Client{0:00}_LeavingAngry", this.cachedClientType)))
      yield return null;
    this.Animator.SetBool("LeavingAngry", false);
    if (this.CurrentClient.Orders.Count > 0)
      this.CurrentClient.Orders[0].Revealed = false;
    this.bubble.Clean();
    this.ClearSpriteRenderer();
    this.CurrentClient = null;
    this.IsReserved = false;
    yield return new WaitForSeconds(0.1f);
    this.ClearSpriteRenderer();
  }

  public void ClearSpriteRenderer()
  {
    this.GetComponent<SpriteRenderer>().sprite = null;
    this.GetComponent<SpriteRenderer>().color = UnityEngine.Color.white;
  }

  /// <summary>
  /// The 0.2 s wait gives the Appearing trigger time to move the animator into its state. The loop
  /// then waits while ClientNN_Appearing plays, e.g. Client03_Appearing for type 3. If that state
  /// is not active by then, OnAppear runs at once.
  /// </summary>
  protected System.Collections.IEnumerator Appearing()
  {
    yield return new WaitForSeconds(0.2f);
    while (this.Animator.GetCurrentAnimatorStateInfo(0).IsName(string.Format("Client{0:00}_Appearing", this.cachedClientType)))
      yield return null;
    this.OnAppear();
  }

  /// <summary>
  /// Mood decay loop. It pauses while IsMoodEnable is false or the level loop does not allow
  /// leaving. Otherwise it adds frame time to downTimeMood and drops one point whenever the total
  /// reaches GetTimeDropOneMoodPoint. Example: at 2 s per point, mood 4 reaches 0 after about 8 s
  /// of unpaused time with no other changes; at 0 it hides the meter, calls OnPreAngryLeave and
  /// stops.
  /// </summary>
  private System.Collections.IEnumerator Processing()
  {
    this.downTimeMood = 0.0f;
    while (this.CurrentClient != null)
    {
      while (!this.IsMoodEnable)
        yield return null;
      while (!LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave)
        yield return null;
      // Checked again because the client may have left during the waits above.
      if (this.CurrentClient != null)
      {
        if (this.CurrentClient.Mood > 0)
        {
          this.downTimeMood += UnityEngine.Time.deltaTime;
          if (this.downTimeMood >= this.CurrentClient.GetTimeDropOneMoodPoint())
          {
            this.UpdateMood(-1, true);
            this.downTimeMood = 0.0f;
          }
          yield return null;
        }
        else
        {
          this.ShowMoodMeter(false);
          this.OnPreAngryLeave();
          yield break;
        }
      }
    }
  }

  /// <summary>
  /// Hook run at the end of Ordering, after the state becomes WaitForOrder; it does nothing here.
  /// </summary>
  protected virtual void OnOrder()
  {
  }

  /// <summary>
  /// Plays the ordering animation for TimeOrder seconds, then shows a bubble whose type is the
  /// order count cast to BubbleController.Type, reveals the first order and, 0.1 s later, asks the
  /// inventory to refresh and announces the first order.
  /// </summary>
  protected System.Collections.IEnumerator Ordering()
  {
    this.CurrentState = ClientController.State.Ordering;
    this.bubble.Hide();
    this.Animator.SetBool("Ordering", true);
    yield return new WaitForSeconds(this.CurrentClient.TimeOrder);
    this.Animator.SetBool("Ordering", false);
    this.bubble.Show(this.CurrentClient.Orders, (BubbleController.Type) this.CurrentClient.Orders.Count);
    if (this.CurrentClient.Orders.Count > 0)
      this.CurrentClient.Orders[0].Revealed = true;
    yield return new WaitForSeconds(0.1f);
    NotificationCenter.DefaultCenter().PostNotification(this, "UpdateInventory");
    NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderAppear", this.CurrentClient.Orders[0]);
    this.CurrentState = ClientController.State.WaitForOrder;
    this.OnOrder();
  }

  /// <summary>
  /// A started coroutine runs synchronously up to its first yield, so the mood broadcast and the
  /// Leaving trigger happen before the caller's next line. A positive MoodExitHappy raises the mood
  /// of every other controller that holds a client by that amount, through OnUpdateMoodCustomers.
  /// </summary>
  protected System.Collections.IEnumerator Leaving()
  {
    this.IsLeaving = true;
    this.ShowMoodMeter(false);
    if (this.CurrentClient.MoodExitHappy > 0)
    {
      Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("boy_mood_up"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
      NotificationCenter.DefaultCenter().PostNotification(this, "OnUpdateMoodCustomers", this.CurrentClient.MoodExitHappy);
    }
    if (this.Animator == null)
      this.Animator = this.GetComponent<Animator>();
    this.Animator.SetTrigger("Leaving");
    // The short wait lets the trigger take effect before polling for the end of ClientNN_Leaving.
    yield return new WaitForSeconds(0.01f);
    while (this.Animator.GetCurrentAnimatorStateInfo(0).IsName(string.Format("Client{0:00}_Leaving", this.cachedClientType)))
      yield return null;
    this.OnLeave();
  }

  /// <summary>
  /// Waits TimePay plus a fixed 0.6 s before OnPay shows the cash bubble.
  /// </summary>
  protected System.Collections.IEnumerator Paying()
  {
    this.bubble.Hide();
    this.Animator.SetBool("Paying", true);
    yield return new WaitForSeconds(this.CurrentClient.TimePay);
    yield return new WaitForSeconds(0.6f);
    this.Animator.SetBool("Paying", false);
    this.OnPay();
  }

  /// <summary>
  /// Menu handler: flags ordering, starts Ordering and adds the client's MoodFromWaiter bonus.
  /// </summary>
  public void b_GiveMenu()
  {
    this.IsOrdering = true;
    NotificationCenter.DefaultCenter().PostNotification(this, "OnMenuGived", this.clientTable);
    this.StartCoroutine(this.Ordering());
    this.UpdateMood(this.CurrentClient.MoodFromWaiter, false);
  }

  /// <summary>
  /// Removing at index and then decrementing brings index back to 0, so each pass takes the current
  /// first order until the list is empty. Each served order adds MoodFromWaiter once, e.g. three
  /// orders with bonus 1 add 3. Paying starts once, when the count reaches zero.
  /// </summary>
  public void b_CompleteOrders()
  {
    for (int index = 0; index < this.CurrentClient.Orders.Count; ++index)
    {
      this.completeOrders.Add(this.CurrentClient.Orders[index]);
      this.UpdateMood(this.CurrentClient.MoodFromWaiter, false);
      this.CurrentClient.Orders.Remove(this.CurrentClient.Orders[index]);
      --index;
      if (this.CurrentClient.Orders.Count.Equals(0))
        this.StartCoroutine(this.Paying());
    }
  }

  /// <summary>
  /// Leaving runs up to its first yield before the lines below. TakePayment runs while
  /// completeOrders is still filled, because OnLeave clears it only after the leave animation. The
  /// tip check sees the mood from before the final MoodFromWaiter bonus.
  /// </summary>
  public void b_TakePayment()
  {
    this.StartCoroutine(this.Leaving());
    NotificationCenter.DefaultCenter().PostNotification(this, "OnTakePayment");
    this.TakePayment();
    this.bubble.HideCash();
    this.TryDropTips();
    this.UpdateMood(this.CurrentClient.MoodFromWaiter, false);
    this.CurrentState = ClientController.State.None;
  }

  /// <summary>
  /// Subclass hook that credits the bill; PhotoZoneClientController totals completeOrders here.
  /// </summary>
  public abstract void TakePayment();
}
