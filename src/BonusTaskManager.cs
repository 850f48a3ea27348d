/*
 * Builds the level's bonus tasks from a dictionary of task names and targets, then advances them
 * from notifications named after each task. DoInit gives each entry a TaskGame with a sequential
 * ID and localized texts. Tasks already completed in the saved level data are marked done without
 * a reward. Handlers add to progress, set it outright, or set it to a combo streak length.
 * TaskGame clamps progress to its target, becomes done when it reaches the target, and credits 5
 * piasters on a live completion.
 */
using Cyvatix.Audio;
using Cyvatix.Core;
using System.Collections.Generic;
using UnityEngine.UI;

// задачи и достижения в игре
public class BonusTaskManager : LocalSingletonBehaviour<BonusTaskManager>
{
    private Dictionary<string, TaskGame> tasks = new Dictionary<string, TaskGame>(); 

    // Задачи видны на старте сразу.
    public void DoInit(Dictionary<string, int> tasks)
    {
        // IDs follow the enumeration order of the incoming dictionary and start at 0. The UI
        // panels read only IDs 0 and 1.
        int idTask = 0;
        int target = 0;
        string message = string.Empty;
        string messageProgress = string.Empty;
        // The parameter shadows the field. Reads here go to the incoming dictionary, and only
        // this.tasks refers to the manager's own map.
        foreach (string task in tasks.Keys)
        {
            target = 0;
            tasks.TryGetValue(task, out target);
            TaskGame taskGameItem = new TaskGame(target);

            switch (task)
            {
                case "FireworkTask":
                    message = "game_txt_task01_title";
                    messageProgress = "game_txt_task01_progress";
                    break;
                case "SnapshotTask":
                    message = "game_txt_task02_title";
                    messageProgress = "game_txt_task02_progress";
                    break;
                case "NotToMissTask":
                    message = "game_txt_task03_title";
                    messageProgress = "game_txt_task03_progress";
                    break;
                case "TakeMoneyTask":
                    message = "game_txt_task04_title";
                    messageProgress = "game_txt_task04_progress";
                    break;
                case "GiveOrderTask":
                    message = "game_txt_task05_title";
                    messageProgress = "game_txt_task05_progress";
                    break;
                case "GiveMenuTask":
                    message = "game_txt_task06_title";
                    messageProgress = "game_txt_task06_progress";
                    break;
                case "ServeCustomersTask":
                    message = "game_txt_task07_title";
                    messageProgress = "game_txt_task07_progress";
                    break;
                case "EarnTask":
                    message = "game_txt_task08_title";
                    messageProgress = "game_txt_task08_progress";
                    break;
            }

            // The title is later used as a format string with the target as {0}, both in
            // UIPanelStart and in UIPanelStatus.
            taskGameItem.Init(idTask, LocalizationManager.Instance.GetText(message), LocalizationManager.Instance.GetText(messageProgress));

            // Saved data for the current level number is fetched on each iteration. When no saved
            // data exists, the task starts in progress.
            DumpLevel dumpLevel = GlobalSingletonBehaviour<UserData>.I.GetDumpLevel(LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number);
            if (dumpLevel != null)
            {
                Dictionary<string, bool> dict = dumpLevel.ProgressTasks;
                foreach (string key in dict.Keys)
                {
                    // A task saved as true is completed with doneInStart set, so it plays no sound
                    // and credits nothing. TaskIsDoneBefore also keeps it out of GetRewardSum.
                    if (dict[key] == true && key == task)
                    {
                        taskGameItem.CompleteTask(true);
                        taskGameItem.TaskIsDoneBefore = true;
                    }
                }
            }

            this.tasks.Add(task, taskGameItem);
            // Subscribes under the task's own name. ComboManager posts GiveOrderTask,
            // TakeMoneyTask and GiveMenuTask after every tracked action.
            NotificationCenter.DefaultCenter().AddObserver(this, task);

            idTask++;
        }

        LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();

    }

    // задача по запуска фейверков
    private void FireworkTask(Notification notification)
    {
        // Progress accumulates the posted count, and TaskGame.Progress clamps it, so any overshoot
        // stops at the target.
        int countFireworks = (int)notification.data;
        if (tasks.ContainsKey("FireworkTask"))
        {
            tasks["FireworkTask"].Progress += countFireworks;
        }
        LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
    }

    // задача по выполнении заказов
    private void SnapshotTask(Notification notification)
    {
        int completeOrder = (int)notification.data;

        if (tasks.ContainsKey("SnapshotTask"))
        {
            tasks["SnapshotTask"].Progress += completeOrder;
        }
        LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
    }

    // задача по выполненому дню, что не уходит не разу
    private void NotToMissTask(Notification notification)
    {
        // A false flag fails the task even if it was already done. A true flag completes it with a
        // reward, unless it has already failed or is already done.
        if (!(bool)notification.data)
        {
            if (tasks.ContainsKey("NotToMissTask"))
            {
                tasks["NotToMissTask"].CurrentState = TaskGame.StateTask.IsFail;
            }
        }
        else
        {
            if (tasks.ContainsKey("NotToMissTask"))
            {
                if (tasks["NotToMissTask"].CurrentState != TaskGame.StateTask.IsFail)
                    tasks["NotToMissTask"].CompleteTask();
            }
        }

        LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
    }

    // задача по выполнению комбо может быть быстро взимать деньги
    private void TakeMoneyTask(Notification notification)
    {
        DataCombo dataCombo = (DataCombo)notification.data;
        // Any action other than a payment combo resets the streak. When no combo happened,
        // ComboManager sends a DataCombo with default fields, so its type reads as GiveMenu and
        // this branch runs. A third payment in a row arrives with ValueCombo 2 and sets progress
        // to 3.
        if (dataCombo.ActionTypes != ComboManager.ActionTypes.TakePayment)
        {
            if (tasks.ContainsKey("TakeMoneyTask"))
            {
                tasks["TakeMoneyTask"].Progress = 0;
            }
        }
        else
        {
            if (tasks.ContainsKey("TakeMoneyTask"))
            {
                tasks["TakeMoneyTask"].Progress = dataCombo.ValueCombo + 1;
            }
        }

        LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
    }

    // задача по выполнению комбо может быстро отыграть заказ
    private void GiveOrderTask(Notification notification)
    {
        DataCombo dataCombo = (DataCombo)notification.data;
        // Follows the same scheme for completed-order streaks. A reset to 0 leaves a task that is
        // already done as done, because CheckTask skips finished tasks.
        if (dataCombo.ActionTypes != ComboManager.ActionTypes.CompleteOrder)
        {
            if (tasks.ContainsKey("GiveOrderTask"))
            {
                tasks["GiveOrderTask"].Progress = 0;
            }
        }
        else
        {
            if (tasks.ContainsKey("GiveOrderTask"))
            {
                tasks["GiveOrderTask"].Progress = dataCombo.ValueCombo + 1;
            }
        }

        LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
    }

    // задача по выполнению комбо быстро раздавать меню
    private void GiveMenuTask(Notification notification)
    {
        DataCombo dataCombo = (DataCombo)notification.data;
        // A DataCombo sent without a combo defaults to GiveMenu with ValueCombo 0. Any action that
        // breaks a combo therefore sets this task's progress to 1, not 0.
        if (dataCombo.ActionTypes != ComboManager.ActionTypes.GiveMenu)
        {
            if (tasks.ContainsKey("GiveMenuTask"))
            {
                tasks["GiveMenuTask"].Progress = 0;
            }
        }
        else
        {
            if (tasks.ContainsKey("GiveMenuTask"))
            {
                tasks["GiveMenuTask"].Progress = dataCombo.ValueCombo + 1;
            }
        }

        LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
    }

    // задача по обслуживанию клиентов
    private void ServeCustomersTask(Notification notification)
    {
        int serveClients = (int)notification.data;
        if (tasks.ContainsKey("ServeCustomersTask"))
        {
            tasks["ServeCustomersTask"].Progress += serveClients;

        }

        LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
    }

    // задача по прибыли на уровне
    private void EarnTask(Notification notification)
    {
        // Progress is replaced by the posted level earnings rather than added to.
        int moneyLevel = (int)notification.data;
        if (tasks.ContainsKey("EarnTask"))
        {
            tasks["EarnTask"].Progress = moneyLevel;

        }

        LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
    }

    public TaskGame GetTask(int ID)
    {
        // Runs a linear search by ID and returns null when no task has that ID. The UI panels hide
        // a slot that gets null.
        foreach (TaskGame task in tasks.Values)
        {
            if (task.ID.Equals(ID))
                return task;
        }
        return null;
    }

    public int GetRewardSum()
    {
        int piastres = 0;

        foreach (TaskGame task in tasks.Values)
        {
            // Each task that is done and was not loaded as done adds 5. With three tasks, two
            // newly done and one done before, the sum is 10.
            piastres = task.CurrentState == TaskGame.StateTask.IsDone && !task.TaskIsDoneBefore ? piastres + 5 : piastres;
        }

        return piastres;
    }

    // Выполняем задачи.
    public void DoneTask()
    {
        // Finishes every task silently, because doneInStart suppresses the sound and the payout.
        // CompleteTask sets IsDone even on a failed task.
        foreach (TaskGame task in tasks.Values)
        {
            task.CompleteTask(true);
        }
    }

    // Список выполненных задач.
    public Dictionary<string, bool> GetDoneTasks()
    {
        Dictionary<string, bool> doneTasks = new Dictionary<string, bool>();

        foreach (string key in tasks.Keys)
        {
            // Only done tasks are included, each with the value true. Failed and unfinished tasks
            // are left out, and the map is empty when no task is done.
            bool done = tasks[key].CurrentState == TaskGame.StateTask.IsDone;

            if (done)
            {
                doneTasks.Add(key, done);
            }
        }

        return doneTasks;
    }

}

// задача
public class TaskGame
{
    // текущее состояние задачи
    public enum StateTask
    {
        IsProgress,
        IsDone,
        IsFail,
    }

    public string KeyTask { get; set; }
    public bool TaskIsDoneBefore { get; set; }

    // доп. поля

    // текущее состояние задачи
    private StateTask currentState;

    // прогресс задачи
    private int progress;

    // цель задачи
    private int target;

    // идентификатор
    private int id;

    // текст , который будем показывать на экране как значение задачи
    private string messageTask;

    public string ProgressMessageTask
    {
        get
        {
            return progressMessageTask;
        }

        set
        {
            progressMessageTask = value;
        }
    }

    // текст , который будем показывать на экране как прогресс задачи 
    private string progressMessageTask;

    public string MessageTask
    {
        get
        {
            return messageTask;
        }

        set
        {
            messageTask = value;
        }
    }

    public int ID
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }

    public StateTask CurrentState
    {
        get
        {
            return currentState;
        }

        set
        {
            currentState = value;
        }
    }

    public int Progress
    {
        get
        {
            return progress;
        }

        set
        {
            // With target 10, a value of 13 stores 10 and a value of -2 stores 0. Every assignment
            // then re-checks completion.
            progress = UnityEngine.Mathf.Clamp(value, 0, Target);

            CheckTask();
        }
    }

    public int Target
    {
        get
        {
            return target;
        }
        private set
        {
            target = value;
        }
    }

    /// <summary>
    /// When true, a completion in CheckTask skips the sound, the TaskWasComplete notification and
    /// the 5-piaster credit.
    /// </summary>
    public bool DoneInStart { get;  set ; }

    public TaskGame(int target)
    {
        this.Target = target;
    }

    public void Init(int ID, string MessageTask, string ProgressMessageTask)
    {
        this.ID = ID;
        this.MessageTask = MessageTask;
        this.ProgressMessageTask = ProgressMessageTask;
    }

    private void CheckTask()
    {
        // Finished tasks never change state here, so a later progress reset leaves IsDone or
        // IsFail in place.
        if (CurrentState == StateTask.IsDone || CurrentState == StateTask.IsFail)
            return;

        if (Progress >= Target)
        {
            CurrentState = StateTask.IsDone;

            if (!DoneInStart)
            {
                AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("complete_task"));
                NotificationCenter.DefaultCenter().PostNotification(null, "TaskWasComplete");
                LocalSingletonBehaviour<LevelLoopManager>.I.LocalEarnedPiasters += 5;
            }
        }

        LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
    }

    public void CompleteTask(bool doneInStart = false    )
    {
        // DoneInStart must be set before Progress is assigned, because that assignment runs
        // CheckTask, which reads it. The explicit IsDone afterwards also covers a failed task that
        // CheckTask skipped.
        this.DoneInStart = doneInStart;
        Progress = Target;
        CurrentState = StateTask.IsDone;
    }
}
