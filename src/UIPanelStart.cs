/*
 * Fills the level start panel with the level number, the goal and expert amounts and up to two
 * bonus task lines, then starts the level when the panel closes. Init must run first, because it
 * stores the level that OnPanelClose passes on. Init also reads tasks 0 and 1, so BonusTaskManager
 * must already be initialized.
 */
using RENDATIA;
using Cyvatix.Audio;
using Cyvatix.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelStart : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI titleText;
    [SerializeField]
    private TextMeshProUGUI goalText;
    [SerializeField]
    private TextMeshProUGUI expertText;

    [SerializeField]
    private TextMeshProUGUI textTaskTitle;
    [SerializeField]
    private TextMeshProUGUI textTask1;
    [SerializeField]
    private TextMeshProUGUI textTask2;

    private Level level;

    public void Init(Level Level)
    {
        level = Level;

        titleText.text = string.Format(LocalizationManager.Instance.GetText("gui_txt7"), Level.Number);

        // Amounts are prefixed with a dollar sign, so a goal of 300 shows "$300".
        goalText.text = string.Format("${0}", Level.Goal.ToString());
        expertText.text = string.Format("${0}", Level.Expert.ToString());

        TaskGame task1 = LocalSingletonBehaviour<BonusTaskManager>.I.GetTask(0);
        TaskGame task2 = LocalSingletonBehaviour<BonusTaskManager>.I.GetTask(1);

        bool empty = true;

        if (task1 != null)
        {
            textTask1.gameObject.SetActive(true);
            textTask1.text = string.Format(task1.MessageTask, task1.Target);

            empty = false;
        }
        else textTask1.gameObject.SetActive(false);

        if (task2 != null)
        {
            textTask2.gameObject.SetActive(true);
            textTask2.text = string.Format(task2.MessageTask, task2.Target);

            empty = false;
        }
        else textTask2.gameObject.SetActive(false);

        // The task heading is hidden only when both task slots are empty.
        if (empty) textTaskTitle.gameObject.SetActive(false);
    }

    public void StartLevel()
    {
        AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"));
        // The level systems are initialized in OnPanelClose, which is passed as the close
        // callback.
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(this.OnPanelClose, null, "PanelStart");
    }

    private void OnPanelClose()
    {
        // The coroutine runs on SirenUpgradesManager itself, so it is tied to that object rather
        // than to this panel.
        LocalSingletonBehaviour<SirenUpgradesManager>.I.StartCoroutine(LocalSingletonBehaviour<SirenUpgradesManager>.I.DoInit());
        LocalSingletonBehaviour<CustomerManager>.I.DoInit();
        LocalSingletonBehaviour<LevelLoopManager>.I.DoInit(level);
    }
}
