/*
 * Base class for stations the player can tap. A tap or SimulateClick adds the object to the
 * QueueManager queue and shows a pooled marker for each pending order. The queue later runs
 * ProcessOrder, which awaits the subclass's Processing, resets the flags and asks for the next
 * order. Markers are kept in pointers, oldest first, and Processing implementations release them
 * with CleanPointer or CleanAllPointers. Notifications switch CanClick by object name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class InteractiveObject : RootObject, IPointerDownHandler
{
    [SerializeField]
    private Transform target;
    [HideInInspector]
    public bool CanClick = true;
    [SerializeField]
    private string nameObject = "DefaultObjectName";
    [SerializeField]
    protected Animator anim;

    [SerializeField]
    private bool shouldClear = true;
    [SerializeField]
    private bool IsCanClick = true;

    /// <summary>
    /// Markers stay 20 units apart and centred on the object. The first sits at base position P. A
    /// second goes to P+10 while the first moves to P-10, and a third gives P-20, P and P+20.
    /// </summary>
    private readonly Vector3 pointerHorizontalOffset = new Vector3(20.0f, 0.0f, 0.0f);
    /// <summary>
    /// Added to the object's position to place the first marker; subclasses can set it in their
    /// Awake.
    /// </summary>
    protected Vector3 pointerVericalOffset = Vector3.zero;

    private List<Transform> pointers = new List<Transform>();

    protected bool processing;

    public string NameObject
    {
        get { return nameObject; }
        set { nameObject = value; }
    }

    public Transform Target
    {
        get { return target; }
        set { target = value; }
    }

    public bool IsClicked
    {
        get;
        set;
    }

    protected virtual void Awake()
    {
        anim = GetComponent<Animator>();
        DoAwake();
    }

    protected virtual void DoAwake()
    {
        // Each notification name matches a handler method of the same name below.
        NotificationCenter.DefaultCenter().AddObserver(this, "SetActiveAllObjects");
        NotificationCenter.DefaultCenter().AddObserver(this, "TurnOffObject");
        NotificationCenter.DefaultCenter().AddObserver(this, "TurnOnObject");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnRotateArrow");
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (!GlobalSingletonBehaviour <TransitionManager>.I.CurrentSceneIsGame())
        {
            return;
        }

        if (!CanClick)
        {
            return;
        }

        // Taps stop adding orders once three markers are pending; SimulateClick has no such limit.
        if (pointers.Count < 3)
        {
            AddOrder();
        }
    }

    public virtual void AddOrder()
    {
        LocalSingletonBehaviour<QueueManager>.I.AddTargetToQueue(this);

        AddPointer();
    }


    private void AddPointer()
    {
        Transform pointerTr = LocalSingletonBehaviour<ObjectPool>.I.GetItem(0).transform;

        if (pointers.Count == 0)
        {
            pointerTr.transform.position   = transform.position + pointerVericalOffset;
        }
        else
        { 
            pointerTr.transform.position   = pointers[pointers.Count - 1].position + pointerHorizontalOffset / 2.0f;

            foreach (Transform t in pointers)
            {
                t.position = t.position - pointerHorizontalOffset / 2.0f;
            }

            SpriteRenderer spriteRenderer = pointerTr.GetComponent<SpriteRenderer>();

            // Raises the pooled marker's sorting order by one from whatever value it already
            // carries.
            spriteRenderer.sortingOrder = spriteRenderer.sortingOrder + 1;
        }

        pointers.Add(pointerTr);
    }

    protected void CleanPointer()
    {
        if (pointers.Count == 0)
        {
            return;
        }

        // Frees the oldest marker and shifts the rest back by half the spacing to recentre them:
        // markers at P-10 and P+10 leave one at P.
        LocalSingletonBehaviour<ObjectPool>.I.FreeItem(pointers[0].gameObject);

        pointers.RemoveAt(0);

        for (int i = 0, count = pointers.Count; i < count; i++)
        {
            Transform t = pointers[i];
            t.transform.position = t.transform.position - pointerHorizontalOffset / 2.0f;
        }
    }

    public void CleanAllPointers()
    {
        // Objects with shouldClear turned off keep their markers here; ForceCleanAllPointes
        // ignores that setting.
        if (!shouldClear)
        {
            return;
        }

        Transform t;

        for (int i = 0, count = pointers.Count; i < count; i++)
        {
            t = pointers[i];

            LocalSingletonBehaviour<ObjectPool>.I.FreeItem(t.gameObject);
        }

        pointers.Clear();
    }

    public void ForceCleanAllPointes()
    {
        for (int i = 0, count = pointers.Count; i < count; i++)
        {
            Transform t = pointers[i];

            LocalSingletonBehaviour<ObjectPool>.I.FreeItem(t.gameObject);
        }

        pointers.Clear();
    }

    public IEnumerator ProcessOrder()
    {
        processing = true;

        // Yielding the enumerator runs Processing to its end before the flags are reset.
        // Coroutines that Processing starts on its own are not awaited.
        yield return Processing();

        processing      = false;
        IsClicked       = false;

        LocalSingletonBehaviour<QueueManager>.I.NextOrder();
    }


    protected abstract IEnumerator Processing();

    private void TurnOnObject(Notification notification)
    {
        // Expects the object name as a string payload; notifications for other names are ignored.
        if (!((string)notification.data).Equals(NameObject))
        {
            return;
        }

        CanClick = true;
    }

    private void TurnOffObject(Notification notification)
    {
        if (!((string)notification.data).Equals(NameObject))
        {
            return;
        }

        CanClick = false;

        // Turning an object off also drops its queued orders and its markers.
        LocalSingletonBehaviour<QueueManager>.I.RemoveTargetsFromQueue(this);

        CleanAllPointers();
    }

    private void SetActiveAllObjects(Notification notification)
    {
        // With IsCanClick turned off, this global switch never changes CanClick.
        if (!IsCanClick)
        {
            return;
        }
        CanClick = (bool)notification.data;
    }

    public void SimulateClick()
    {
        if (!GlobalSingletonBehaviour <TransitionManager>.I.CurrentSceneIsGame())
        {
            return;
        }

        if (!CanClick)
        {
            return;
        }
        AddOrder();
        // IsClicked stays true until ProcessOrder next completes.
        IsClicked = true;
    }

    protected virtual void OnRotateArrow(Notification notification)
    {
        // The payload must be a DataTutorialArrow; only the object whose name matches gets the
        // tutorial arrow.
        DataTutorialArrow data = (DataTutorialArrow)notification.data;

        if (!data.NameObject.Equals(NameObject))
        {
            return;
        }

        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(gameObject, data.SideArrow, data.OffsetArrow);
    }
}
