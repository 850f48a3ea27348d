/*
 * Tracks progress toward a fixed set of named achievements and queues a pop-up whenever a progress
 * target is reached. Progress arrives as notifications, which AchievementManager routes to each
 * matching Achievment. That Achievment adds the value, checks its targets and hands any newly
 * reached AchievmentTarget back to the manager's queue. StartShowAchievements, run as a coroutine,
 * drains that queue one pop-up at a time. On destroy, every achievement is saved through UserData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class AchievementManager : LocalSingletonBehaviour<AchievementManager>
{
    [SerializeField] GameObject parent;
    [SerializeField] RectTransform pointStart;
    [SerializeField] RectTransform pointEnd;

    /// <summary>
    /// The pop-up currently on screen, or null; at most one exists at a time.
    /// </summary>
    UIAchievment currentUIAchievment;
    bool achievmentShowing;

    /// <summary>
    /// The twelve short names loaded from UserData in DoInit; the same strings are the cases of
    /// both key-lookup switches below.
    /// </summary>
    public static string[] _AchievmentNames = { "cookmeat", "cookfresh", "servecustomers",
         "makesnapshot","usefirework", "takemoney",
         "passworld1", "passworld2", "passworld3",
          "passtasks", "passlevels", "buyallartifacts" };

    List<Achievment> achievments = new List<Achievment>();
    /// <summary>
    /// FIFO of reached targets waiting for a pop-up; ShowUnlockAchivement appends and
    /// StartShowAchievements removes from the front.
    /// </summary>
    List<AchievmentTarget> queueTargets = new List<AchievmentTarget>();

    int i = 1;

    public void DoInit()
	{
        // With trophies disabled, no observer is registered and achievments stays empty, so
        // handlers do nothing and DoDestroy saves nothing.
        if (!GlobalSingletonBehaviour<ProjectSettings>.I.isTrophiesEnabled)
            return;
        // The observer is registered under the string "AchievmentHandler", which matches the
        // handler method's name below.
        NotificationCenter.DefaultCenter().AddObserver(this, "AchievmentHandler");

        achievments = GlobalSingletonBehaviour<UserData>.I.GetAchievments(_AchievmentNames);
	}

    /// <summary>
    /// Loops once per frame until the queue is empty and no pop-up remains, then ends; enqueuing
    /// alone does not restart it, so it must be started again after new targets are queued.
    /// </summary>
    public IEnumerator StartShowAchievements()
    {
        while (queueTargets.Count > 0 || currentUIAchievment != null)
        {
            if (currentUIAchievment == null)
            {
                currentUIAchievment = LocalSingletonBehaviour<ObjectPool>.I.GetItem(UIPoolingObject.UIAchievement, parent.transform).GetComponent<UIAchievment>();

                // The localized name text is used as a format string whose argument is the target
                // Value, e.g. a target of 50 fills {0} with 50.
                currentUIAchievment.Init(pointStart.localPosition, pointEnd.localPosition, 
                                          string.Format(LocalizationManager.Instance.GetText(GetIdAchievementName(queueTargets[0].ShortNameAchivement)), queueTargets[0].Value),
                                          queueTargets[0].Index, queueTargets[0].ShortNameAchivement);
                currentUIAchievment.transform.SetAsFirstSibling();
                // The head is removed only after Init has read it, keeping the queue in arrival
                // order.
                queueTargets.RemoveAt(0);
            }
            else if (currentUIAchievment.IsDone)
            {
                // Clearing the reference lets the next frame take the next queued target.
                currentUIAchievment = null;
            }

            yield return null;
        }
    }
    /// <summary>
    /// Maps a short name to its localization key for the pop-up text; any name not in the switch
    /// yields string.Empty.
    /// </summary>
    static string GetIdAchievementName(string name)
    {
        switch (name)
        {
            case "cookmeat":
                {
                    return "achievments_txt_achievement01_name";
                }
            case "cookfresh":
                {
                    return "achievments_txt_achievement02_name";
                }
            case "servecustomers":
                {
                    return "achievments_txt_achievement03_name";
                }
            case "makesnapshot":
                {
                    return "achievments_txt_achievement04_name";
                }
            case "usefirework":
                {
                    return "achievments_txt_achievement05_name";
                }
            case "takemoney":
                {
                    return "achievments_txt_achievement06_name";
                }
            case "passworld1":
                {
                    return "achievments_txt_achievement07_name";
                }
            case "passworld2":
                {
                    return "achievments_txt_achievement08_name";
                }
            case "passworld3":
                {
                    return "achievments_txt_achievement09_name";
                }
            case "passtasks":
                {
                    return "achievments_txt_achievement10_name";
                }
            case "passlevels":
                {
                    return "achievments_txt_achievement11_name";
                }
            case "buyallartifacts":
                {
                    return "achievments_txt_achievement12_name";
                }
                
        }

        return string.Empty;
    }
    /// <summary>
    /// Same mapping as GetIdAchievementName but to the key without the "_name" suffix.
    /// </summary>
    public static string GetIdAchievementTemplate(string name)
    {
        switch (name)
        {
            case "cookmeat":
                {
                    return "achievments_txt_achievement01";
                }
            case "cookfresh":
                {
                    return "achievments_txt_achievement02";
                }
            case "servecustomers":
                {
                    return "achievments_txt_achievement03";
                }
            case "makesnapshot":
                {
                    return "achievments_txt_achievement04";
                }
            case "usefirework":
                {
                    return "achievments_txt_achievement05";
                }
            case "takemoney":
                {
                    return "achievments_txt_achievement06";
                }
            case "passworld1":
                {
                    return "achievments_txt_achievement07";
                }
            case "passworld2":
                {
                    return "achievments_txt_achievement08";
                }
            case "passworld3":
                {
                    return "achievments_txt_achievement09";
                }
            case "passtasks":
                {
                    return "achievments_txt_achievement10";
                }
            case "passlevels":
                {
                    return "achievments_txt_achievement11";
                }
            case "buyallartifacts":
                {
                    return "achievments_txt_achievement12";
                }

        }

        return string.Empty;
    }
   
	void Update ()
	{
    }

	void AchievmentHandler(Notification notification)
	{
		// The notification data must be an AchievmentInfo, otherwise the cast throws; its Single
		// flag is not read here.
		AchievmentInfo info = (AchievmentInfo)notification.data;
		string shortName = info.ShortName;

        // Every achievement with a matching ShortName is updated, so duplicates created by
        // CreateAchievment would each receive the progress.
        foreach (var item in achievments)
        {
			if (item.ShortName == shortName)
			{
                item.UpdateProgress(info.DeltaProgress, info.Count);
            }
        }
	}

	/// <summary>
	/// Only enqueues; the pop-up appears when StartShowAchievements is running.
	/// </summary>
	public void ShowUnlockAchivement(AchievmentTarget ach)
	{
        queueTargets.Add(ach);
	}

	/// <summary>
	/// Appends without checking whether the short name already exists.
	/// </summary>
	public void CreateAchievment(string shortName, List<AchievmentTarget> target, List<int> progress, bool single)
	{
        var item = new Achievment(shortName, target, progress, single);
		achievments.Add(item);
    }

	public override void DoDestroy()
	{
        int count = achievments.Count;
        for (int i = 0; i < count; i++)
        {
            GlobalSingletonBehaviour<UserData>.I.SaveAchievment(achievments[i]);
        }
    }
}

/// <summary>
/// Holds raw progress entries and ordered targets for one achievement. A Single achievement counts
/// distinct values. Any other achievement counts the sum of its entries.
/// </summary>
public class Achievment
{
    List<int> progress = new List<int>();

	public Achievment(string shortName, List<AchievmentTarget> targets, List<int> progress, bool single)
    {
        ShortName = shortName;
        Targets = targets;
        Single = single;
        // Progress is assigned after Single so OptimizationProgress sees the correct mode.
        Progress = progress;
    }

    public string ShortName {get; set;}

    public List<int> Progress{ 
        get{ return progress;}
        set
        {
            progress = value;
            // Every assignment compacts the list, e.g. a loaded list [3, 4, 5] on a non-single
            // achievement becomes [12].
            OptimizationProgress();
        }
    }

    public List<AchievmentTarget> Targets { get; set; }
	public bool Single { get; set; }

    /// <summary>
    /// Only non-single lists with more than one entry are compacted; Single lists keep every
    /// distinct value because their count is the progress.
    /// </summary>
    void OptimizationProgress()
	{
		if (!Single)
		{
            if (Progress.Count > 1)
			{
                int count = Progress.Count;
				int sum = 0;

				for (int i = 0; i < count; i++)
				{
					sum += Progress[i];
				}

                Progress.Clear();
                Progress.Add(sum);
			}
		}
	}
    
    public void CheckUnlock()
	{
		AchievmentTarget reachedTarget = null;
        // Among targets not yet done whose Value is reached, only the last in list order is marked
        // and queued per call.
        foreach (var item in Targets)
        {
			if (!item.Done && GetSumProgress() >= item.Value)
			{
                reachedTarget = item;
			}
		}

		if (reachedTarget != null)
		{
            reachedTarget.Done = true;
            LocalSingletonBehaviour<AchievementManager>.I.ShowUnlockAchivement(reachedTarget);
		}
	}

	public int GetSumProgress()
	{
        int count = Progress.Count;
        int sum = 0;
        if (!Single)
        {
            for (int i = 0; i < count; i++)
            {
                sum += Progress[i];
            }
        }
        else
        {
            // For Single achievements, progress is the number of recorded values, e.g. passing
            // worlds 1 and 3 gives 2.
            sum = count;
        }

		return sum;
	}
    
    public void UpdateProgress(int value, int count = 1)
	{
        // A Single achievement ignores a value already recorded, so repeating the same event adds
        // no progress.
        if (Single && Progress.Contains(value))
		{
            return;
		}

        // Adds the value count times; with count 0 nothing is added but unlock is still checked.
        for (int i = 0; i < count; i++)
        {
            Progress.Add(value);
        }
		CheckUnlock();
	}

	/// <summary>
	/// Returns the 1-based position of the last target in list order that the sum reaches, or 0 if
	/// none; targets 10, 50, 100 with sum 60 give 2.
	/// </summary>
	public int GetProggressValue()
	{
        int val = 0;
		
        for (int i = 0; i < Targets.Count; i++)
        {
			if (GetSumProgress() >= Targets[i].Value)
			{
                val = i + 1;
            }
		}
        return val;
	}

    /// <summary>
    /// Same scan as GetProggressValue but returns that target's Value, so targets 10, 50, 100 with
    /// sum 60 give 50.
    /// </summary>
    public int GetTargetValue()
	{
        int val = 0;

		for (int i = 0; i < Targets.Count; i++)
		{
			if (GetSumProgress() >= Targets[i].Value)
			{
                val = Targets[i].Value;
			}
		}

        return val;
	}
}

/// <summary>
/// Notification payload: DeltaProgress is the value recorded Count times on each achievement named
/// ShortName.
/// </summary>
public class AchievmentInfo
{
    public AchievmentInfo(string shortName, int deltaProgress, bool single, int count = 1)
    {
        ShortName = shortName;
        DeltaProgress = deltaProgress;
        Count = count;
        Single = single;
    }

    public string ShortName { get; set; }
    public int DeltaProgress { get; set; }
    public int Count{ get; set; }

    public bool Single { get; set; }
}

/// <summary>
/// One threshold of an achievement; Done is set once it has been queued for display, and Index is
/// passed on to the pop-up.
/// </summary>
public class AchievmentTarget
{
    public AchievmentTarget(string shortNameAchievment, int value, bool done, int index)
    {
        ShortNameAchivement = shortNameAchievment;
        Value = value;
        Done = done;
        Index = index;
    }
    public string ShortNameAchivement { get; set; }
    public int Value { get; set; }
    public int Index { get; set; }

    public bool Done { get; set; }
    /// <summary>
    /// Formats as name, value and done flag, e.g. "cookmeat: 10, False".
    /// </summary>
    public override string ToString()
    {
        return string.Format("{0}: {1}, {2}", ShortNameAchivement, Value, Done);
    }
}
