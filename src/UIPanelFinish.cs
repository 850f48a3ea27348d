/*
 * Fills a level-end panel with the level's money as a dollar amount and with up to two bonus tasks
 * from BonusTaskManager, each shown with a complete or fail icon and colour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIPanelFinish : MonoBehaviour {
    [SerializeField]
    TextMeshProUGUI textScore;
    [SerializeField]
    TextMeshProUGUI textTaskTitle;
    [SerializeField]
    TextMeshProUGUI textTask1;
    [SerializeField]
    TextMeshProUGUI textTask2;
    [SerializeField]
    Image imageTask1Icon;
    [SerializeField]
    Image imageTask2Icon;

    [SerializeField]
    Sprite TaskCompleteIcon;
    [SerializeField]
    Sprite TaskFailIcon;

    [SerializeField]
    Color FailColor = Color.red;
    [SerializeField]
    Color CompleteColor = Color.green;

    public void Init()
    {
        // A MoneyLevel of 1500 shows as "$1500".
        textScore.text = string.Format("${0}", LevelLoopManager.I.MoneyLevel.ToString());

        TaskGame task1 = BonusTaskManager.I.GetTask(0);
        TaskGame task2 = BonusTaskManager.I.GetTask(1);

        // Stays true only when both tasks are null, and in that case the task title is hidden.
        bool setInvisibleTitle = true;

        if (task1 != null)
        {
            imageTask1Icon.gameObject.SetActive(true);
            // Only IsDone counts as complete; any other state gets the fail icon and colour.
            imageTask1Icon.sprite = task1.CurrentState == TaskGame.StateTask.IsDone ? TaskCompleteIcon : TaskFailIcon;
            textTask1.gameObject.SetActive(true);
            textTask1.color = task1.CurrentState == TaskGame.StateTask.IsDone ? CompleteColor : FailColor;
            // MessageTask is the format string and Target fills {0}: "Earn {0}" with Target 50
            // reads "Earn 50".
            textTask1.text = string.Format(task1.MessageTask, task1.Target);
            setInvisibleTitle = false;
        }
        else
        {
            textTask1.gameObject.SetActive(false);
            imageTask1Icon.gameObject.SetActive(false);
        }

        if (task2 != null)
        {
            imageTask2Icon.gameObject.SetActive(true);
            imageTask2Icon.sprite = task2.CurrentState == TaskGame.StateTask.IsDone ? TaskCompleteIcon : TaskFailIcon;
            textTask2.gameObject.SetActive(true);
            textTask2.color = task2.CurrentState == TaskGame.StateTask.IsDone ? CompleteColor : FailColor;
            textTask2.text = string.Format(task2.MessageTask, task2.Target);
            setInvisibleTitle = false;
        }
        else
        {
            textTask2.gameObject.SetActive(false);
            imageTask2Icon.gameObject.SetActive(false);
        }

        // Example: with no first task and a done second task, row one is hidden, row two shows in
        // the complete colour, and the title stays visible.
        if (setInvisibleTitle)
        {
            textTaskTitle.gameObject.SetActive(false);
        }
        else
        {
            textTaskTitle.gameObject.SetActive(true);
        }
    }
}
