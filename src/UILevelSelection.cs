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
        NotificationCenter.DefaultCenter().AddObserver(this, "SetSelection");
    }

    private void SetSelection(Notification notification)
    {
        burst.Stop();
        burst.Clear();
        burst.Play();

        UILevelButton levelButton = (UILevelButton)notification.sender;
        LevelButton = levelButton;

        GetComponent<RectTransform>().position = levelButton.GetComponent<RectTransform>().position;
        TargetLevel = levelButton.NumberLevel;
        LevelInfo = levelButton.LevelInfo;

        int targetScores = 0;
      
        if (LevelInfo.DumpLevel != null)
        {
            targetScores = LevelInfo.DumpLevel.Scores;
        }

        List<TaskGame> keysBonusTasks = new List<TaskGame>();

        foreach (string i in LevelInfo.Level.BonusTasks.Keys)
        {
            TaskGame task = new TaskGame(LevelInfo.Level.BonusTasks[i]);
            task.MessageTask = string.Format(LocalizationManager.Instance.GetText(i), LevelInfo.Level.BonusTasks[i]);
            task.KeyTask = i;
            keysBonusTasks.Add(task);
        }

        TaskGame bonusTaskFirst = null;
        TaskGame bonusTaskSecond = null;

        if (keysBonusTasks.Count >= 2)
        {
            bonusTaskFirst = keysBonusTasks[0];
            bonusTaskSecond = keysBonusTasks[1];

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
        else if (keysBonusTasks.Count >= 1)
        {
            bonusTaskFirst = keysBonusTasks[0];
            
            if (LevelInfo.DumpLevel != null && LevelInfo.DumpLevel.ProgressTasks.ContainsKey(bonusTaskFirst.KeyTask) && LevelInfo.DumpLevel.ProgressTasks[bonusTaskFirst.KeyTask])
            {
                bonusTaskFirst.CurrentState = TaskGame.StateTask.IsDone;
            }
        }
    }
}
