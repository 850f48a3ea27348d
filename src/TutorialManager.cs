/*
 * Scene-local singleton that launches tutorial steps from prefabs, counts how many have ended,
 * stops them on request and moves a shared pointer arrow. A launch looks up a prefab by postfix,
 * instantiates it, stores its TutorialImplementation and calls Launch. Each OnTutorialEnd
 * notification adds to a counter, and the tutorial button is hidden once the counter equals the
 * list size. The SetArrow overloads all lead to one that offsets the arrow from a target and
 * rotates it. That overload stores the result in lastPositionArrow, which GetPositionPanelHint
 * offsets again to place the hint panel, so the arrow must be set before a hint position is asked
 * for.
 */
using UnityEngine;
using System.Collections.Generic;
using RENDATIA;
using Cyvatix.Core;
using Cyvatix.Audio;

public class TutorialManager : LocalSingletonBehaviour<TutorialManager>
{
    /// <summary>
    /// Every implementation launched in this scene. Its count is compared with countTutorialsEnd.
    /// </summary>
    [SerializeField]
    private List<TutorialImplementation> tutorialImplements = new List<TutorialImplementation>();
    [SerializeField]
    private float OffsetArrow = 200f;

    /// <summary>
    /// Written by SetArrow and SetArrowMinigame, and read by both GetPositionPanelHint methods.
    /// </summary>
    private Vector3 lastPositionArrow;
    public GameObject ArrowTutorial;
    public GameObject TutorialButton;

    /// <summary>
    /// Only ever incremented, once per OnTutorialEnd notification.
    /// </summary>
    private int countTutorialsEnd;

    /// <summary>
    /// Set by DoInit. It picks the prefab for the parameterless LaunchTutorialImplementation.
    /// </summary>
    private string postfix;

    public void DoInit(string postfix)
    {
        this.postfix = postfix;
    }

    public override void DoAwake()
    {
		NotificationCenter.DefaultCenter().AddObserver(this, "OnTutorialEnd");
    }

    private void OnTutorialEnd(Notification notification)
    {
        countTutorialsEnd++;

        // With two launched implementations, the second end brings the count to 2 and hides the
        // button. If the count ever passes the list size, the equality can no longer hold.
        if (countTutorialsEnd.Equals(tutorialImplements.Count))
        {
        	TutorialButton.SetActive(false);
        }
    }

    public void LaunchTutorialImplementation()
    {
        // The lookup result is a Unity object tested as a bool, so when the postfix has no prefab
        // nothing is launched and the button stays as it was.
        if (!LocalSingletonBehaviour<ResourcesManager>.I.GetTutorialImplement(postfix))
            return;

    	GameObject tutorialImplement = Instantiate(LocalSingletonBehaviour<ResourcesManager>.I.GetTutorialImplement(postfix), Vector3.zero, Quaternion.identity);
        // A postfix of "Shop", for example, names the instance "TutorialImplementShop".
        tutorialImplement.name = string.Format("{0}{1}", "TutorialImplement", postfix);
        tutorialImplements.Add(tutorialImplement.GetComponent<TutorialImplementation>());
        // Only the implementation just added is launched. Earlier entries are left as they are.
        tutorialImplements[tutorialImplements.Count-1].Launch();

        TutorialButton.SetActive(true);
    }

    /// <summary>
    /// Same as the overload above, but takes the postfix as an argument and leaves the stored
    /// postfix unchanged.
    /// </summary>
    public void LaunchTutorialImplementation(string postfix)
    {
        if (!LocalSingletonBehaviour<ResourcesManager>.I.GetTutorialImplement(postfix))
            return;

        GameObject tutorialImplement = Instantiate(LocalSingletonBehaviour<ResourcesManager>.I.GetTutorialImplement(postfix), Vector3.zero, Quaternion.identity);
        tutorialImplement.name = string.Format("{0}{1}", "TutorialImplement", postfix);
        tutorialImplements.Add(tutorialImplement.GetComponent<TutorialImplementation>());
        tutorialImplements[tutorialImplements.Count-1].Launch();

        TutorialButton.SetActive(true);
    }

    public void StopTutorialsImplementation(GameObject go)
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);

        if(!LocalSingletonBehaviour<SirenUpgradesManager>.I.SirenEnd)
        {
            LocalSingletonBehaviour<SirenUpgradesManager>.I.StopSiren();
        }

        // Calls StopTutorial on every stored implementation, including ones that already ended.
        for (int i=0; i<tutorialImplements.Count; ++i)
        {
            tutorialImplements[i].StopTutorial();
        }
        
        // The object passed in, typically the button that was clicked, is deactivated after the
        // stop.
        go.SetActive(false);
    }

    public void StopTutorialsImplementation()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);

        if(!LocalSingletonBehaviour<SirenUpgradesManager>.I.SirenEnd)
        {
            LocalSingletonBehaviour<SirenUpgradesManager>.I.StopSiren();
        }

        for (int i=0; i<tutorialImplements.Count; ++i)
        {            
            tutorialImplements[i].StopTutorial();
        }
    }

    public void TurnOffTutorials()
    {
        // Opens a yes/no box whose answer comes back through CallbackTurnOffTutorials.
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelShowBox", false, true, false, 0);

        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("PanelShowBox").GetComponent<UIPanelBoxMessage>().Init(LocalizationManager.Instance.GetText("gui_txt12"), LocalizationManager.Instance.GetText("game_txt04"), CallbackTurnOffTutorials);
    }

    void CallbackTurnOffTutorials(bool accept)
    {
        // Only an accepted answer stops the tutorials and saves the turned-off state.
        if (accept)
        {
            StopTutorialsImplementation();
            GlobalSingletonBehaviour<UserData>.I.SaveTutorialTurnState(true);   
        }
    }

    public void UpdateSiblingIndexArrow()
    {
        // Copies PanelHint's current sibling index onto the arrow's transform.
        ArrowTutorial.transform.SetSiblingIndex(LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("PanelHint").transform.GetSiblingIndex());
    }

    public void SetArrow(Vector3 pos, float offset = -1)
    {
        // -1 is the sentinel for the default offset. It is an exact float literal, so the equality
        // test is reliable, but a real offset of -1 cannot be requested.
        if (offset.Equals(-1))
            offset = OffsetArrow;

        if (ArrowTutorial != null)
        {
            // Random.Range with int bounds excludes the upper bound, so a value from 0 to 3 is
            // cast to a side.
            SetArrow(pos, (SidesTutorialArrow)Random.Range(0, 4), offset);
        }
    }

    public void SetArrow(GameObject target, float offset = -1)
    {
        if (offset.Equals(-1))
            offset = OffsetArrow;

        if (ArrowTutorial != null)
        {
            SetArrow(target.transform.position, (SidesTutorialArrow)Random.Range(0, 4), offset);
        }
    }

    public void SetArrow(GameObject target, SidesTutorialArrow side, float offset = -1f)
    {
        if (offset.Equals(-1))
            offset = OffsetArrow;

        if (ArrowTutorial != null)
        {
            SetArrow(target.transform.position, side, offset);
        }
    }

    public void SetArrow(Vector3 pos, SidesTutorialArrow side = SidesTutorialArrow.None, float offset = -1)
    {
        if (offset.Equals(-1))
            offset = OffsetArrow;

        // None is replaced by a random side, in the same way as the overloads that take no side.
        if (side.Equals(SidesTutorialArrow.None))
            side = (SidesTutorialArrow)Random.Range(0, 4);

        if (ArrowTutorial != null)
        {
            ArrowTutorial.SetActive(true);

            // The arrow is placed in the x/z plane with y fixed at 0. For example, Left with
            // offset 250 at (100, 5, 40) gives (-150, 0, 40) and rotation 0. Right rotates 180,
            // Top 270 and Bot 90. A side outside the switch leaves x and z at 0.
            float x = 0, z = 0;

            switch (side)
            {
                case SidesTutorialArrow.Left:
                    x = pos.x - offset;
                    z = pos.z;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case SidesTutorialArrow.Right:
                    x = pos.x + offset;
                    z = pos.z;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0, 0, 180f);
                    break;
                case SidesTutorialArrow.Top:
                    x = pos.x;
                    z = pos.z + offset;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0, 0, 270f);
                    break;
                case SidesTutorialArrow.Bot:
                    x = pos.x;
                    z = pos.z - offset;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0, 0, 90);
                    break;
            }

            lastPositionArrow = new Vector3(x, 0, z);

            // The position is passed to PulsationArrow.Init with false, not set on the transform
            // here.
            ArrowTutorial.GetComponent<PulsationArrow>().Init(lastPositionArrow, false);
        }
        else
        {
            ArrowTutorial.SetActive(false);
        }
    }
    public void SetArrowMinigame(Vector3 pos, SidesTutorialArrow side = SidesTutorialArrow.None, float offset = -1)
    {
        if (offset.Equals(-1))
            offset = OffsetArrow;

        if (side.Equals(SidesTutorialArrow.None))
            side = (SidesTutorialArrow)Random.Range(0, 4);

        if (ArrowTutorial != null)
        {
            ArrowTutorial.SetActive(true);

            // The UI variant works in the x/y plane. For example, Top with offset 200 at (300,
            // 400, 0) gives (300, 600, 0).
            float x = 0, y = 0;

            switch (side)
            {
                case SidesTutorialArrow.Left:
                    x = pos.x - offset;
                    y = pos.y;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case SidesTutorialArrow.Right:
                    x = pos.x + offset;
                    y = pos.y;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0, 0, 180f);
                    break;
                case SidesTutorialArrow.Top:
                    x = pos.x;
                    y = pos.y + offset;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0, 0, 270f);
                    break;
                case SidesTutorialArrow.Bot:
                    x = pos.x;
                    y = pos.y - offset;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0, 0, 90);
                    break;
            }

            lastPositionArrow = new Vector3(x, y, 0);

            // Unlike SetArrow, this variant sets the RectTransform position directly, then passes
            // true to PulsationArrow.Init.
            ArrowTutorial.GetComponent<RectTransform>().position = lastPositionArrow;

            ArrowTutorial.GetComponent<PulsationArrow>().Init(lastPositionArrow, true);
        }
        else
        {
            ArrowTutorial.SetActive(false);
        }
    }

    public void SetArrow()
    {
        ArrowTutorial.SetActive(false);
    }

    /// <summary>
    /// Offsets the last arrow position outward on the same side. For example, an arrow at (-150, 0,
    /// 40) with offset (320, 0) on the Left side gives (-470, 0, 40). Top and Bot use offset.z, and
    /// any other side returns the arrow position unchanged.
    /// </summary>
    public Vector3 GetPositionPanelHint(Vector3 offset, SidesTutorialArrow side)
    {
        switch (side)
        {
            case SidesTutorialArrow.Left:
                return new Vector3(lastPositionArrow.x - offset.x, lastPositionArrow.y, lastPositionArrow.z);
            case SidesTutorialArrow.Right:
                return new Vector3(lastPositionArrow.x + offset.x, lastPositionArrow.y, lastPositionArrow.z);
            case SidesTutorialArrow.Top:
                return new Vector3(lastPositionArrow.x, lastPositionArrow.y, lastPositionArrow.z + offset.z);
            case SidesTutorialArrow.Bot:
                return new Vector3(lastPositionArrow.x, lastPositionArrow.y, lastPositionArrow.z - offset.z);
            default:
                return new Vector3(lastPositionArrow.x, lastPositionArrow.y, lastPositionArrow.z);
        }
    }

    /// <summary>
    /// Uses the same logic as GetPositionPanelHint, applied to the position left by
    /// SetArrowMinigame.
    /// </summary>
    public Vector3 GetPositionPanelHintMinigame(Vector3 offset, SidesTutorialArrow side)
    {
        switch (side)
        {
            case SidesTutorialArrow.Left:
                return new Vector3(lastPositionArrow.x - offset.x, lastPositionArrow.y, lastPositionArrow.z);
            case SidesTutorialArrow.Right:
                return new Vector3(lastPositionArrow.x + offset.x, lastPositionArrow.y, lastPositionArrow.z);
            case SidesTutorialArrow.Top:
                return new Vector3(lastPositionArrow.x, lastPositionArrow.y, lastPositionArrow.z + offset.z);
            case SidesTutorialArrow.Bot:
                return new Vector3(lastPositionArrow.x, lastPositionArrow.y, lastPositionArrow.z - offset.z);
            default:
                return new Vector3(lastPositionArrow.x, lastPositionArrow.y, lastPositionArrow.z);
        }
    }
}

/// <summary>
/// Holds a target object name, an arrow offset and an arrow side. Constructors that omit a value
/// leave it at its default: 0 for the offset, or the enum's zero value for the side.
/// </summary>
public class DataTutorialArrow
{
    public string NameObject;
    public float OffsetArrow;
    public SidesTutorialArrow SideArrow;

    public DataTutorialArrow(string nameObject)
    {
        NameObject = nameObject;
    }

    public DataTutorialArrow(string nameObject, float offsetArrow)
    {
        NameObject = nameObject;
        OffsetArrow = offsetArrow;
    }

    public DataTutorialArrow(string nameObject, SidesTutorialArrow sideArrow)
    {
        NameObject = nameObject;
        SideArrow = sideArrow;
    }

    public DataTutorialArrow(string nameObject, float offsetArrow, SidesTutorialArrow sideArrow)
    {
        NameObject = nameObject;
        OffsetArrow = offsetArrow;
        SideArrow = sideArrow;
    }
}
