/*
 * Keeps the in-game status bar up to date: two bonus task lines with state colors and icons, the
 * day number, the current money target and a piaster burst effect. BonusTaskManager and TaskGame
 * call UpdateTasks whenever tasks change. Money and task-completion notifications arrive through
 * handlers registered in Start under their own names. The target label switches from the goal to
 * the expert amount once the posted money reaches the level goal.
 */
using RENDATIA;
using Cyvatix.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelStatus : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI textTask1;
    [SerializeField]
    private TextMeshProUGUI textTask2;

    [SerializeField]
    private Image imageTask1Icon;
    [SerializeField]
    private Image imageTask2Icon;

    [SerializeField]
    private Color colorCompleteTask;
    [SerializeField]
    private Color colorUncompleteTask;
    [SerializeField]
    private Color colorFailTask;

    [SerializeField]
    private Sprite CompleteTask;
    [SerializeField]
    private Sprite FailTask;

    [SerializeField]
    private TextMeshProUGUI textTargetLevel;
    [SerializeField]
    private TextMeshProUGUI textDayNumber;
    [SerializeField]
    private ParticleSystem poofPiastersEffect;

    /// <summary>
    /// Filled lazily from LevelInitManager on the first money notification and kept afterwards.
    /// </summary>
    private Level level;

    // инит при запуске UI
    private void Start()
    {
        // обсервим событие, увеличилось ли солличество денег на пост
        NotificationCenter.DefaultCenter().AddObserver(this, "OnMoneyCountChanged");
        NotificationCenter.DefaultCenter().AddObserver(this, "TaskWasComplete");
    }

    public void SetTargetLevel(int goal)
    {
        // The text is the localized prefix plus the amount, so a goal of 500 gives the prefix
        // followed by " $500".
        textTargetLevel.text = LocalizationManager.Instance.GetText("game_txt01") + string.Format(" ${0}", goal);
    }

    public void SetExpertTargetLevel(int expert)
    {
        textTargetLevel.text = LocalizationManager.Instance.GetText("game_txt02") + string.Format(" ${0}", expert);
    }

    public void SetDayNumber(int number)
    {
        // The localized string is a format with the number as {0}, the same key UIPanelStart uses
        // for the level title.
        textDayNumber.text = string.Format(LocalizationManager.Instance.GetText("gui_txt7"), number);
    }


    // обработка изменения колличество денег
    private void OnMoneyCountChanged(Notification notification)
    {
        if (level == null)
        {
            level = LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel;
        }

        // Reaching the goal exactly counts, so with a goal of 500 a posted 500 already shows the
        // expert target. Nothing here switches the label back if money later falls.
        if ((int)notification.data >= level.Goal)
        {
            SetExpertTargetLevel(level.Expert);
        }
    }

    private void TaskWasComplete(Notification notification)
    {
        // Stopping first restarts the burst even if a previous one is still playing.
        poofPiastersEffect.Stop();
        poofPiastersEffect.Play();
    }

    public void UpdateTasks()
    {
        TaskGame task1 = LocalSingletonBehaviour<BonusTaskManager>.I.GetTask(0);
        TaskGame task2 = LocalSingletonBehaviour<BonusTaskManager>.I.GetTask(1);

        // Slot 0 mirrors the task with ID 0. Its title is a format string filled with the target,
        // and each state sets its own icon and text color.
        if (task1 != null)
        {
            textTask1.gameObject.SetActive(true);
            textTask1.text = string.Format(task1.MessageTask, task1.Target);
            switch (task1.CurrentState)
            {
                case TaskGame.StateTask.IsDone:
                    {
                        imageTask1Icon.gameObject.SetActive(true);
                        imageTask1Icon.sprite = CompleteTask;
                        textTask1.color = colorCompleteTask;
                        break;
                    }
                case TaskGame.StateTask.IsFail:
                    {
                        imageTask1Icon.gameObject.SetActive(true);
                        imageTask1Icon.sprite = FailTask;
                        textTask1.color = colorFailTask;
                        break;
                    }
                case TaskGame.StateTask.IsProgress:
                    {
                        // The in-progress state hides the icon and leaves the sprite from any
                        // earlier state in place.
                        imageTask1Icon.gameObject.SetActive(false);
                        textTask1.color = colorUncompleteTask;
                        break;
                    }
            }

        }
        else
        {
            // With no task, both the text and the icon are hidden.
            imageTask1Icon.gameObject.SetActive(false);
            textTask1.gameObject.SetActive(false);
        }

        // Slot 1 applies the same rules to the task with ID 1.
        if (task2 != null)
        {
            textTask2.gameObject.SetActive(true);
            textTask2.text = string.Format(task2.MessageTask, task2.Target);
            switch (task2.CurrentState)
            {
                case TaskGame.StateTask.IsDone:
                    {
                        imageTask2Icon.gameObject.SetActive(true);
                        imageTask2Icon.sprite = CompleteTask;
                        textTask2.color = colorCompleteTask;
                        break;
                    }
                case TaskGame.StateTask.IsFail:
                    {
                        imageTask2Icon.gameObject.SetActive(true);
                        imageTask2Icon.sprite = FailTask;
                        textTask2.color = colorFailTask;
                        break;
                    }
                case TaskGame.StateTask.IsProgress:
                    {
                        imageTask2Icon.gameObject.SetActive(false);
                        textTask2.color = colorUncompleteTask;
                        break;
                    }
            }
        }
        else
        {
            imageTask2Icon.gameObject.SetActive(false);
            textTask2.gameObject.SetActive(false);
        }

    }

}
