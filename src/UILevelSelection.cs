/*
 * Moves a selection marker onto whichever level button posts SetSelection. It restarts the burst
 * particles, copies the button's level number and LevelInfo, and builds TaskGame entries with
 * localized texts from the level's bonus tasks. The first two of these tasks are then marked done
 * according to the saved progress.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILevelSelection : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem burst;

    public int TargetLevel { get; set; }
    
    public LevelInfo LevelInfo { get; set; }

    public UILevelButton LevelButton { get; set; }

    private void Awake()
    {
        // The observer key matches the name of the SetSelection method below.
        NotificationCenter.DefaultCenter().AddObserver(this, "SetSelection");
    }

    private void SetSelection(Notification notification)
    {
        // Stopping and clearing before Play restarts the burst from an empty state on each
        // selection.
        burst.Stop();
        burst.Clear();
        burst.Play();

        UILevelButton levelButton = (UILevelButton)notification.sender;
        LevelButton = levelButton;

        GetComponent<RectTransform>().position = levelButton.GetComponent<RectTransform>().position;
        TargetLevel = levelButton.NumberLevel;
        LevelInfo = levelButton.LevelInfo;

        int targetScores = 0;
      
        // The score stays 0 when the level has no saved dump.
        if (LevelInfo.DumpLevel != null)
        {
            targetScores = LevelInfo.DumpLevel.Scores;
        }

        List<TaskGame> bonusTasks = new List<TaskGame>();

        // LevelInfo.Level must be set, which is true only for buttons initialised as enabled.
        foreach (string taskKey in LevelInfo.Level.BonusTasks.Keys)
        {
            TaskGame task = new TaskGame(LevelInfo.Level.BonusTasks[taskKey]);
            // Each localized task text is a format string that receives the task's value.
            task.MessageTask = string.Format(LocalizationManager.Instance.GetText(taskKey), LevelInfo.Level.BonusTasks[taskKey]);
            task.KeyTask = taskKey;
            bonusTasks.Add(task);
        }

        TaskGame bonusTaskFirst = null;
        TaskGame bonusTaskSecond = null;

        // Only the first two tasks in dictionary order are considered. A task counts as done only
        // when its key is present in ProgressTasks with the value true.
        if (bonusTasks.Count >= 2)
        {
            bonusTaskFirst = bonusTasks[0];
            bonusTaskSecond = bonusTasks[1];

            if (LevelInfo.DumpLevel != null)
            {
                if (LevelInfo.DumpLevel.ProgressTasks.ContainsKey(bonusTaskFirst.KeyTask) && LevelInfo.DumpLevel.ProgressTasks[bonusTaskFirst.KeyTask])
                {
                    bonusTaskFirst.CurrentState = TaskGame.StateTask.IsDone;
                }

                if (LevelInfo.DumpLevel.ProgressTasks.ContainsKey(bonusTaskSecond.KeyTask) && LevelInfo.DumpLevel.ProgressTasks[bonusTaskSecond.KeyTask])
                {
                    bonusTaskSecond.CurrentState = TaskGame.StateTask.IsDone;
                }
            }
        }
        else if (bonusTasks.Count >= 1)
        {
            bonusTaskFirst = bonusTasks[0];
            
            if (LevelInfo.DumpLevel != null && LevelInfo.DumpLevel.ProgressTasks.ContainsKey(bonusTaskFirst.KeyTask) && LevelInfo.DumpLevel.ProgressTasks[bonusTaskFirst.KeyTask])
            {
                bonusTaskFirst.CurrentState = TaskGame.StateTask.IsDone;
            }
        }
    }
}
