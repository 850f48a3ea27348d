/*
 * Builds the juicer from two upgrade levels and routes finished juice to trays. The blender and
 * tray levels together form a prefab name; after the prefab is instanced, its Blenders and Trays
 * children are named, linked and collected. A JuiceReady notification hands the juice to a free
 * tray, or queues the sender when no tray is free. Each JuiceTrayPickUp then signals the oldest
 * queued blender. Init and PreviewInit differ only in whether blenders get progress bar points.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JuicerController : ObjectController, IUpgradeObject
{
    public Slider ProgressBar;

    [SerializeField]
    private GameObject[] pointsProgressBar;

    [SerializeField]
    private string nameObject = "Default";

    public List<TrayObject> Traies = new List<TrayObject>();
    private List<BlenderObject> blenders = new List<BlenderObject>();
    /// <summary>
    /// Blenders whose juice found no free tray, oldest first.
    /// </summary>
    private List<BlenderObject> waitingBlenders = new List<BlenderObject>();

    /// <summary>
    /// Holds the current levels under the keys JuicerBlenders and JuicerTraies; ShowUpgrade reads
    /// both keys.
    /// </summary>
    private Dictionary<string, int> upgrades = new Dictionary<string, int>();

    private void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "JuiceReady");
        NotificationCenter.DefaultCenter().AddObserver(this, "JuiceTrayPickUp");
    }

    public void ClickFirstBlender()
    {
        foreach(BlenderObject b in blenders)
        {
            // Clicks at most one blender: the first in list order that is neither working nor
            // already clicked.
            if(!b.IsWorking && !b.IsClicked)
            {
                b.SimulateClick();
                break;
            }
        }
    }

    public void Init()
    {
        upgrades.Clear();

        int blenderValue    = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("JuicerBlenders");
        int trayValue       = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("JuicerTraies");

        upgrades.Add("JuicerBlenders", blenderValue);
        upgrades.Add("JuicerTraies", trayValue);

        // The two levels are joined as digits: blenders 2 and trays 3 give Juicer1_23.
        InstancePrefab(string.Format("Juicer1_{0}{1}", blenderValue, trayValue), true);
    }

    private void InstancePrefab(string namePrefab, bool initParts)
    {
        Transform t = null;
        int count = gameObject.transform.childCount;

        for (int i = 0; i < count; i++)
        {
            t = gameObject.transform.GetChild(i);

            if (!t.CompareTag("ControllerUtil"))
            {
                Destroy(t.gameObject);
            }
        }

        // Blenders of the old model get DestroyProgressBar before the lists are emptied.
        count = blenders.Count;

        for(int i = 0; i < count; i++)
        {
            blenders[i].DestroyProgressBar();
        }

        blenders.Clear();
        Traies.Clear();

         if (LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, namePrefab) != null)
        {
            GameObject obj = Instantiate(LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, namePrefab));

            obj.transform.SetParent(transform);

            // The model sits 100 units above the controller in local space.
            obj.transform.localPosition = new Vector3(0.0f, 100.0f, 0.0f);
            obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            obj.transform.localScale    = Vector3.one;

            int blendersCount = obj.transform.childCount;
            int traysCount = 0;

            int childrenCount = 0;
            Transform childTr = null;

            Transform childOfChildrenTr = null;

            for (int i = 0; i < blendersCount; i++)
            {
                childTr = obj.transform.GetChild(i);
                
                // Only direct children named Blenders or Trays are scanned; their own children are
                // the parts.
                if(childTr.name.Equals("Blenders"))
                {
                    childrenCount = childTr.childCount;

                    for(int j = 0; j < childrenCount; j++)
                    {
                        childOfChildrenTr = childTr.GetChild(j);

                        if (initParts)
                        {
                            // Blender j uses pointsProgressBar[j], so the array needs one entry
                            // per blender.
                            childOfChildrenTr.GetComponent<BlenderObject>().Init(pointsProgressBar[j]);
                        }

                        childOfChildrenTr.GetComponent<BlenderObject>().JuicerController = this;
                        // Names are numbered from 1 and padded to two digits, such as Blender01
                        // and Blender02.
                        childOfChildrenTr.GetComponent<BlenderObject>().NameObject = string.Format("Blender{0:00}", j + 1);

                        // Each later blender gets a local z one unit lower: -1, -2 and so on.
                        childOfChildrenTr.localPosition = new Vector3(childOfChildrenTr.localPosition.x, childOfChildrenTr.localPosition.y, -j - 1);

                        blenders.Add(childOfChildrenTr.GetComponent<BlenderObject>());
                    }
                }

                if (childTr.name.Equals("Trays"))
                {
                    traysCount = childTr.childCount;

                    for (int j = 0; j < traysCount; j++)
                    {
                        childOfChildrenTr = childTr.GetChild(j);

                        // Children without a TrayObject are skipped but still take up a number in
                        // the JuicerTray naming.
                        if (childOfChildrenTr.GetComponent<TrayObject>())
                        {
                            childOfChildrenTr.GetComponent<TrayObject>().NameObject = string.Format("JuicerTray{0:00}", j + 1);
                            childOfChildrenTr.GetComponent<TrayObject>().zOffset = 0.0f;
                            childOfChildrenTr.GetComponent<TrayObject>().Sort();

                            Traies.Add(childOfChildrenTr.GetComponent<TrayObject>());
                        }
                    }
                }
            }
        }
    }

    private void JuiceReady(Notification notification)
    {
        TrayObject trayObject = null;

        for(int i = 0, count = Traies.Count; i < count; i++)
        {
            trayObject = Traies[i];

            // A free tray takes the juice and has JuiceTrayPickUp set as its pick-up notification.
            // A sender that implements INotificationCallback then gets SuccessfulCallback.
            if(trayObject.IsFree())
            {
                trayObject.Init((Ingredient)notification.data, "JuiceTrayPickUp");

                if (notification.sender is INotificationCallback)
                {
                    ((INotificationCallback)notification.sender).SuccessfulCallback();

                    return;
                }
            }
        }

        // The sender is stored with an as cast, so a sender that is not a BlenderObject is stored
        // as null.
        waitingBlenders.Add(notification.sender as BlenderObject);
    }

    private void JuiceTrayPickUp(Notification notification)
    {
        // One pickup wakes one waiting blender, through FailedCallback.
        if(waitingBlenders.Count > 0)
        {
            //remove first;
            waitingBlenders[0].FailedCallback();
            waitingBlenders.RemoveAt(0);
        }
    }

    public void PreviewInit()
    {
        upgrades.Clear();

        int blenderValue = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("JuicerBlenders");
        int trayValue = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("JuicerTraies");

        upgrades.Add("JuicerBlenders", blenderValue);
        upgrades.Add("JuicerTraies", trayValue);

        // Same as Init, except that blenders are not initialised with progress bar points.
        InstancePrefab(string.Format("Juicer1_{0}{1}", blenderValue, trayValue), false);
    }

    public void ShowUpgrade(UpgradeValue upgradeValue)
    {
        // Only the named level changes: previewing JuicerTraies 4 with blenders at 2 builds
        // Juicer1_24. If neither Init nor PreviewInit has run first, the lookups throw
        // KeyNotFoundException.
        upgrades[upgradeValue.Name] = upgradeValue.Value;

        InstancePrefab(string.Format("Juicer1_{0}{1}", upgrades["JuicerBlenders"], upgrades["JuicerTraies"]), false);
    }
}
