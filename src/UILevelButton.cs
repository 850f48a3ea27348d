/*
 * Level buttons on the metamap pair a Level definition with the player's saved DumpLevel inside a
 * LevelInfo, which rates the result as missing, not passed, passed or passed on expert.
 * UILevelButton.Init writes the shown number, stores the world and availability, and, for enabled
 * buttons only, fills LevelInfo before choosing one of four sprites. Clicking a button that is not
 * showing the disabled sprite plays a sound and posts a SetSelection notification with the button
 * as sender. GetDump reads the saved data of the previous button in the same world through
 * MetaMapManager.
 */
using Cyvatix.Audio;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelInfo
{
    public Level Level;

    public DumpLevel DumpLevel;

    public LevelInfo()
    {
        
    }

    public LevelInfo(Level level, DumpLevel dumpLevel)
    {
        Level = level;
        DumpLevel = dumpLevel;
    }

    /// <summary>
    /// true если уровень пройден и false если не пройден
    /// </summary>
    /// <returns></returns>
    public bool IsPassed()
    {
        // When both parts are present, passed means Scores is at least Goal. With no Level, the
        // existence of a dump alone counts as passed; with no dump the result is false.
        if (DumpLevel != null && Level != null)
        {
            return DumpLevel.Scores >= Level.Goal;
        }

        return DumpLevel != null;
    }

    /// <summary>
    /// Expert is checked before Goal. For example, with Goal 100, Expert 150 and Scores 120, the
    /// first test fails and the second returns 1.
    /// </summary>
    public int GetLevelPassed()
    {
        // нет данных "-1", не пройден "0", пройден "1", пройден на эксперта "2"

        if (Level == null || DumpLevel == null)
        {
            return -1;
        }
        else
        {
            if (DumpLevel != null)
            {
                if (DumpLevel.Scores >= Level.Expert)
                {
                    return 2;
                }

                if (DumpLevel.Scores >= Level.Goal)
                {
                    return 1;
                }

                return 0;
            }

            return -1;
        }
    }

    /// <summary>
    /// An empty task dictionary counts as not done; otherwise every entry must be true. For
    /// example, {a: true, b: false} gives trues = 1 of 2, so the result is false. DumpLevel must
    /// not be null here.
    /// </summary>
    public bool AllTasksDone()
    {
        if (DumpLevel.ProgressTasks.Count.Equals(0))
        {
            return false;
        }

        int trues = 0;

        foreach (string key in DumpLevel.ProgressTasks.Keys)
        {
            if (DumpLevel.ProgressTasks[key])
            {
                trues++;
            }
        }

        if (trues.Equals(DumpLevel.ProgressTasks.Count))
        {
            return true;
        }

        return false;
    }
}

public class UILevelButton : MonoBehaviour, IPointerClickHandler 
{
    public int NumberLevel;

    public Worlds CurrentWorld;

    private Image image;

    [SerializeField]
    private Sprite disableState;

    [SerializeField]
    private Sprite enableState;

    [SerializeField]
    private Sprite passedNormalState;

    [SerializeField]
    private Sprite passedExpertState;

    private int ID { get; set; }

    /// <summary>
    /// Created once per button and refilled in place by Init. UILevelSelection keeps a reference to
    /// this same object.
    /// </summary>
    public LevelInfo LevelInfo = new LevelInfo();

    private bool isEnable;

    public bool LevelExist()
    {
        return LevelsData.I.IsExist(NumberLevel);
    }

    public void Init(int id, bool isEnable, DumpLevel dump, Worlds world)
    {
        // Shown number = id + 1 + (world - 1) * 20. For example, id 4 in world 2 gives 4 + 1 + 20
        // = 25.
        transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = (id + 1 + (((int)world - 1) * 20)).ToString();

        CurrentWorld = world;
        this.isEnable = isEnable;

        // Disabled buttons skip setting ID and LevelInfo and get only the grey text and the
        // disabled sprite.
        if (!isEnable)
        {
            SetSpriteState();
            return;
        }

        ID = id;

        LevelInfo.Level = LevelsData.I.GetLevel(NumberLevel);
        LevelInfo.DumpLevel = dump;

        SetSpriteState();
    }

    private void SetSpriteState()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }

        // The text is reset to black on every call, so a button that was grey becomes readable
        // again when re-initialised as enabled.
        transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.black;

        if (!isEnable) 
        {
            // Если эта кнопка НЕ доступна
            transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.gray;
            image.sprite = disableState;
        }
        else
        {
            if (!LevelInfo.IsPassed())
            {
                // Если этот уровень НЕ пройден - зеленый кружок
                image.sprite = enableState;
            }
            else
            {
                // для этапа 1 уровни с 1 по 6 пройдены в экспертном режиме
                if (NumberLevel <= 6 || LevelInfo.AllTasksDone())
                {
                    // Если этот уровень ПРОЙДЕН - синий кружок
                    image.sprite = passedExpertState;
                }
                else
                {
                    // Если этот уровень пройден
                    image.sprite = passedNormalState;
                }
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Availability is read back from the sprite, so disabled buttons ignore clicks.
        if(image.sprite != disableState)
        {
            AudioManager.Instance.PlaySound(ResourcesManager.I.GetSfx("levelclick"), AudioManager.TypesAudioSource.Sfx);
            SendSetSelection();
        }
    }

    public void SendSetSelection()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "SetSelection");
    }

    public DumpLevel GetDump()
    {
        // Looks up the button one index before this one in the same world and returns its saved
        // dump, or null when there is no such button.
        if (MetaMapManager.I.GetLevelButton(ID - 1, CurrentWorld) != null)
        {
            return MetaMapManager.I.GetLevelButton(ID - 1, CurrentWorld).LevelInfo.DumpLevel;
        }

        return null;
    }
}
