/*
 * Controls a customer's order bubble. Show clears old content, fills up to three order slots or a
 * menu, snapshot or cash icon, and then fades the bubble in; Hide and HideCash fade it out. The
 * four fade coroutines are kept as stored iterators, so each can stop the others before it starts,
 * and a show and a hide never change alpha at the same time. The main and cash bubbles fade
 * separately, and the main fade tints every SpriteRenderer collected in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BubbleController : MonoBehaviour
{
    public enum Type
    {
        None,
        One,
        Two,
        Three,
        Snapshot,
        Cash
    }

    [SerializeField]
    private Sprite angryBubbleSprite;

    [SerializeField]
    private Sprite neutralBubbleSprite;

    [SerializeField]
    private Sprite snapshotBubbleSprite;

    [SerializeField]
    private SpriteRenderer bubbleSprite;

    [SerializeField]
    private SpriteRenderer orderSprite;

    [SerializeField]
    private SpriteRenderer secondOrderBubble;

    [SerializeField]
    private SpriteRenderer secondOrderSprite;

    [SerializeField]
    private SpriteRenderer thirdOrderBubble;

    [SerializeField]
    private SpriteRenderer thirdOrderSprite;

    [SerializeField]
    private GameObject blinkBubble;

    [SerializeField]
    private GameObject cashBubble;
    /// <summary>
    /// These are the renderers of the cash bubble itself and of its first child icon, looked up in
    /// Awake.
    /// </summary>
    private SpriteRenderer cashBubleSprite;
    private SpriteRenderer cashSprite;

    /// <summary>
    /// Holds every SpriteRenderer under this object, its own included, and the main fades tint them
    /// all together.
    /// </summary>
    private List<SpriteRenderer> sprites = new List<SpriteRenderer>();

    /// <summary>
    /// Stored iterators rather than fresh calls, so StopCoroutinesBubble can stop the exact running
    /// instance.
    /// </summary>
    private IEnumerator showing;
    private IEnumerator showingCash;
    private IEnumerator hiding;
    private IEnumerator hidingCash;

    private void Awake()
    {
        // The first fade of each kind would run at 2.5 alpha per second, but the Clean at the end
        // of Awake stops and replaces them, and each coroutine replaces itself with a speed-3
        // instance when it finishes, so fades run at 3.
        this.showing = Showing(2.5f);
        this.showingCash = ShowCashBubble(2.5f);
        this.hiding = Hiding(2.5f);
        this.hidingCash = HideCashBubble(2.5f);

        // The serialized value is replaced by this object's own renderer, which starts fully
        // transparent so the bubble begins hidden.
        this.bubbleSprite = this.GetComponent<SpriteRenderer>();
        bubbleSprite.color = new Color(1, 1, 1, 0);
        sprites.AddRange(this.GetComponentsInChildren<SpriteRenderer>());
        cashBubleSprite = cashBubble.GetComponent<SpriteRenderer>();
        cashSprite = cashBubble.transform.GetChild(0).GetComponent<SpriteRenderer>();
        // Clean hides every slot, the cash bubble and the blink highlight.
        this.Clean();
    }

    /// <summary>
    /// orders must hold as many entries as the type reads: One reads index 0, Two reads 0 and 1,
    /// Three reads 0 to 2. None, Snapshot and Cash never read orders.
    /// </summary>
    public void Show(List<ClientOrder> orders, Type type)
    {
        // Clearing first makes sure no slot from a previous order stays visible.
        this.Clean();

        switch ( type )
        {
            case Type.None:
                {
                    this.EnableFirstOrder(LocalSingletonBehaviour<ResourcesManager>.I.GetCommonSprite("menu"));
                    break;
                }
            case Type.One:
                {
                    this.EnableFirstOrder(LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(orders[0].ingredient));
                    break;
                }
            case Type.Two:
                {
                    this.EnableFirstOrder(LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(orders[0].ingredient));
                    this.EnableSecondOrder(LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(orders[1].ingredient));
                    break;
                }
            case Type.Three:
                {
                    this.EnableFirstOrder(LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(orders[0].ingredient));
                    this.EnableSecondOrder(LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(orders[1].ingredient));
                    this.EnableThirdOrder(LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(orders[2].ingredient));
                    break;
                }
            case Type.Snapshot:
                {
                    this.EnableSnapshotOrder();
                    break;
                }
            case Type.Cash:
                {
                    // Only the cash bubble fades in here, and the main bubble stays transparent.
                    // Returning skips the main fade below.
                    bubbleSprite.color = new Color(1, 1, 1, 0);
                    cashBubble.SetActive(true);
                    StartCoroutine(showingCash);
                    return;
                }
            default : break;
        }

        // Every type other than Cash ends with the main fade-in.
        StartCoroutine(showing);
    }

    public void Hide()
    {
        StartCoroutine(hiding);
    }

    public void HideCash()
    {
        StartCoroutine(hidingCash);
    }

    public void SetAngryBubble()
    {
        bubbleSprite.sprite = this.angryBubbleSprite;
    }

    public void SetNeutralBubble()
    {
        bubbleSprite.sprite = this.neutralBubbleSprite;
    }

    public void LightOnOrder()
    {
        blinkBubble.SetActive(true);
    }

    public void LightOffOrder()
    {
        blinkBubble.SetActive(false);
    }

    private void EnableFirstOrder(Sprite sprite)
    {
        this.orderSprite.sprite = sprite;
        this.orderSprite.gameObject.SetActive(true);
    }

    private void EnableSecondOrder(Sprite sprite)
    {
        this.secondOrderSprite.sprite = sprite;
        this.secondOrderBubble.gameObject.SetActive(true);
        this.secondOrderSprite.gameObject.SetActive(true);
    }

    private void EnableThirdOrder(Sprite sprite)
    {
        this.thirdOrderSprite.sprite = sprite;
        this.thirdOrderBubble.gameObject.SetActive(true);
        this.thirdOrderSprite.gameObject.SetActive(true);
    }

    private void EnableSnapshotOrder()
    {
        this.orderSprite.sprite = snapshotBubbleSprite;
        this.orderSprite.gameObject.SetActive(true);
    }

    public void Clean()
    {
        // Halts any fade in progress and replaces it. The slots are then switched off, but their
        // current alpha is left as it is.
        this.StopCoroutinesBubble();
        this.orderSprite.gameObject.SetActive(false);
        this.secondOrderBubble.gameObject.SetActive(false);
        this.secondOrderSprite.gameObject.SetActive(false);
        this.thirdOrderBubble.gameObject.SetActive(false);
        this.thirdOrderSprite.gameObject.SetActive(false);
        cashBubble.SetActive(false);
        blinkBubble.SetActive(false);
    }

    private IEnumerator Showing(float speed)
    {
        // Passing this iterator as the exception stops the other three fades while this one keeps
        // running.
        StopCoroutinesBubble(showing);

        Color col = Color.white;
        col.a = 0;

        // bubbleSprite is also in sprites, so the alpha this loop checks is updated on every pass.
        while ( bubbleSprite.color.a < 1 )
        {
            // Example: at speed 2.5 with 0.02 s frames, alpha rises 0.05 per frame and reaches 1
            // after about 20 frames, roughly 0.4 s.
            col.a += Time.deltaTime * speed;
            bubbleSprite.color = col;
            foreach ( var spr in sprites )
            {
                spr.color = col;
            }
            yield return null;
        }

        // A finished iterator cannot be started again, so a fresh one is stored for the next Show.
        showing = Showing(3);
    }

    private IEnumerator ShowCashBubble(float speed)
    {
        StopCoroutinesBubble(showingCash);

        Color col = Color.white;

        // The cash fade-in always starts from fully transparent.
        col.a = 0;

        while ( cashBubleSprite.color.a < 1 )
        {
            col.a += Time.deltaTime * speed;
            cashBubleSprite.color = col;
            cashSprite.color = col;
            yield return null;
        }

        showingCash = ShowCashBubble(3);
    }

    private IEnumerator Hiding(float speed)
    {
        StopCoroutinesBubble(hiding);

        // Removes the blink highlight as the fade-out begins.
        this.LightOffOrder();

        // Starting from opaque white means the fade-out always counts down from full alpha, even
        // if the bubble was only partly shown.
        Color col = Color.white;

        while ( bubbleSprite.color.a > 0 )
        {
            col.a -= Time.deltaTime * speed;
            bubbleSprite.color = col;
            foreach ( var spr in sprites )
            {
                spr.color = col;
            }
            yield return null;
        }

        hiding = Hiding(3);
    }

    private IEnumerator HideCashBubble(float speed)
    {
        StopCoroutinesBubble(hidingCash);

        Color col = Color.white;
        
        // Both cash renderers are made opaque before the loop so its condition holds and the fade
        // starts from full.
        cashBubleSprite.color = col;
        cashSprite.color = col;

        while ( cashBubleSprite.color.a > 0 )
        {
            col.a -= Time.deltaTime * speed;
            cashBubleSprite.color = col;
            cashSprite.color = col;
            yield return null;
        }

        hidingCash = HideCashBubble(3);
    }

    /// <summary>
    /// exception is the one iterator to leave running; with the default null, all four are stopped.
    /// A stopped iterator would resume mid-loop when started again, so each is replaced by a fresh
    /// one.
    /// </summary>
    private void StopCoroutinesBubble(IEnumerator exception = null)
    {
        if ( this.StopCoroutineBubble(showing, exception) ) showing = Showing(3);
        if ( this.StopCoroutineBubble(showingCash, exception) ) showingCash = ShowCashBubble(3);
        if ( this.StopCoroutineBubble(hiding, exception) ) hiding = Hiding(3);
        if ( this.StopCoroutineBubble(hidingCash, exception) ) hidingCash = HideCashBubble(3);
    }

    private bool StopCoroutineBubble(IEnumerator coroutine, IEnumerator exception = null)
    {
        // The comparison is by reference, so only the exact stored iterator is spared.
        if ( coroutine != null && coroutine != exception )
        {
            StopCoroutine(coroutine);
            return true;
        }
        return false;
    }
}
