/*
 * Scene-wide singleton that tracks running visual effects so other code can wait until the screen
 * is quiet. It counts effects in countEffects, which goes up and down through its own start and
 * end events during fades and around the achievement coroutine. It also keeps coins still in
 * flight in the Drop list. The DropCoin overloads take a coin from the object pool, start it
 * moving and register it in Drop, while SuccessOrder places a tip element on the UI canvas.
 * EffectsIsExist and WaitForEndEffects read both the counter and the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectsManager : LocalSingletonBehaviour<EffectsManager>
{
    [SerializeField]
    private GameObject point;
    [SerializeField]
    private ClientController cc;

    [SerializeField]
    private float delayDrop = 0.5f;
    [SerializeField]
    private float maxRangeOffsetX;
    [SerializeField]
    private float maxRangeOffsetZ;
    [SerializeField]
    private float speedForceIn = 0.05f;
    [SerializeField]
    private float speedForceOut = 0.05f;

    [SerializeField]
    private UIFade uiFade;

    public GameObject CanvasUI;
    public Transform MoneyElement;

    /// <summary>
    /// Passed to uiFade as start and end callbacks, so a fade raises them and moves countEffects up
    /// and back down.
    /// </summary>
    public event Action OnEffectStart;
    public event Action OnEffectEnd;

    /// <summary>
    /// Number of effects running now; above zero means EffectsIsExist reports activity.
    /// </summary>
    private int countEffects = 0;
    private int zzz = 0;

    /// <summary>
    /// Coins that have been dropped and are still registered; AddMeInDrop keeps each object in it
    /// once.
    /// </summary>
    public List<GameObject> Drop = new List<GameObject>();

    /// <summary>
    /// The counter hooks must be attached here, before any fade starts, because StartFadeIn and
    /// StartFadeOut pass the events' current delegate lists to uiFade.
    /// </summary>
    public override void DoAwake()
    {
        // Registers this object with the notification center for "SuccessCombo" messages.
        NotificationCenter.DefaultCenter().AddObserver(this, "SuccessCombo");
        OnEffectEnd += EndEffect;
        OnEffectStart += StartEffect;
    }

    public override void DoDestroy()
    {
        OnEffectEnd -= EndEffect;
        OnEffectStart -= StartEffect;
    }

    public void ShowAchievments()
    {
        StartCoroutine(WaitAchievments());
    }

    /// <summary>
    /// Counts the achievement display as a running effect for as long as AchievementManager's
    /// coroutine runs.
    /// </summary>
    private IEnumerator WaitAchievments()
    {
        countEffects++;
        yield return LocalSingletonBehaviour<AchievementManager>.I.StartShowAchievements();
        countEffects--;
    }

    public void StartFadeIn()
    {
        uiFade.StartIn(speedForceIn, 0f, OnEffectStart, OnEffectEnd);
    }

    public void StartFadeOut()
    {
        uiFade.StartOut(speedForceOut, 0f, OnEffectStart, OnEffectEnd);
    }

    /// <summary>
    /// ForceIn and ForceOut pass no callbacks, so they never change countEffects.
    /// </summary>
    public void StartForceIn()
    {
        uiFade.ForceIn();
    }

    public void StartForceOut()
    {
        uiFade.ForceOut();
    }

    private void EndEffect()
    {
        countEffects--;
    }

    private void StartEffect()
    {
        countEffects++;
    }

    /// <summary>
    /// With allowDrop true, a coin in Drop or any counted effect both count as activity; with
    /// false, coins are ignored and only countEffects decides.
    /// </summary>
    public bool EffectsIsExist(bool allowDrop = true)
    {
        var drop = Drop.Count > 0;
        var effects = countEffects > 0;

        if (allowDrop)
            return drop || effects;
        else
            return effects;
    }

    /// <summary>
    /// Polls once per frame and finishes on the first frame with no activity, so a caller can yield
    /// on it to wait for effects to end.
    /// </summary>
    public IEnumerator WaitForEndEffects( bool allowDrop = true )
    {
        while (EffectsIsExist(allowDrop))
        {
            yield return null;
        }
    }

    /// <summary>
    /// Spawns a coin under the client at height -5, aims it at a random spot near the client's drop
    /// point, passes client.CurrentClient to Init and registers the coin in Drop.
    /// </summary>
    public void DropCoin( ClientController client )
    {
        var itemCoin = LocalSingletonBehaviour<ObjectPool>.I.GetItem(1).transform;
        itemCoin.transform.position =  new Vector3( client.transform.position.x, -5f, client.transform.position.z);
        var coinObject = itemCoin.GetComponent<CoinObject>();
        coinObject.Init(GetPointDrop(client), client.CurrentClient);
        coinObject.StartMoveToPointDrop();

        AddMeInDrop(itemCoin.gameObject);
    }

    /// <summary>
    /// Same as the first overload, but the coin flies to posDrop exactly, with no random offset.
    /// </summary>
    public void DropCoin(ClientController client, Vector3 posDrop)
    {
        var itemCoin = LocalSingletonBehaviour<ObjectPool>.I.GetItem(1).transform;
        itemCoin.transform.position = new Vector3(client.transform.position.x, -5f, client.transform.position.z);
        var coinObject = itemCoin.GetComponent<CoinObject>();
        coinObject.Init(posDrop, client.CurrentClient);
        coinObject.StartMoveToPointDrop();

        AddMeInDrop(itemCoin.gameObject);
    }

    /// <summary>
    /// Same as the first overload, but passes the given value to Init instead of
    /// client.CurrentClient.
    /// </summary>
    public void DropCoin(ClientController client, int value)
    {
        var itemCoin = LocalSingletonBehaviour<ObjectPool>.I.GetItem(1).transform;
        itemCoin.transform.position = new Vector3(client.transform.position.x, -5f, client.transform.position.z);
        var coinObject = itemCoin.GetComponent<CoinObject>();
        coinObject.Init(GetPointDrop(client), value);
        coinObject.StartMoveToPointDrop();

        AddMeInDrop(itemCoin.gameObject);
    }

    /// <summary>
    /// Moves the client's drop point by a random amount on x and z. For example, with
    /// maxRangeOffsetX 0.5 the x shift lies between -0.5 and 0.5; with zero ranges the point is
    /// used unchanged.
    /// </summary>
    private Vector3 GetPointDrop(ClientController client)
    {
        var dropPoint = client.PointDrop.transform.position;
        var x = UnityEngine.Random.Range(-maxRangeOffsetX, maxRangeOffsetX);
        var z = UnityEngine.Random.Range(-maxRangeOffsetZ, maxRangeOffsetZ);
        dropPoint.x += x;
        dropPoint.z += z;
        return dropPoint;
    }

    /// <summary>
    /// Places the tip element at the client's tip point in world space, then reparents it to the
    /// canvas with worldPositionStays true so it keeps that spot. After that it resets scale and
    /// rotation and hands it the cost.
    /// </summary>
    public void SuccessOrder(ClientController clientController, int cost)
    {
        var tipElement = LocalSingletonBehaviour<ObjectPool>.I.GetItem(8);
        tipElement.transform.localPosition = Vector3.zero;
        tipElement.transform.position = clientController.SuccessTipPoint.transform.position;
        tipElement.transform.SetParent(LocalSingletonBehaviour<EffectsManager>.I.CanvasUI.transform, true);
        tipElement.transform.localScale = new Vector3(1, 1, 1);
        tipElement.transform.localRotation = Quaternion.identity;
        tipElement.GetComponent<UISuccessClientElement>().Init(cost);
    }

    public void RemoveMeFromDrop(GameObject drop)
    {
        for( int i = 0; i < Drop.Count; i++ )
        {
            if( Drop[i] == drop)
            {
                Drop.Remove(drop);
            }
        }
    }

    public void AddMeInDrop(GameObject drop)
    {
        if (Drop.Contains(drop))
            return;

        Drop.Add(drop);
    }
}
