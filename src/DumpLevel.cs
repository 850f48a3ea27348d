/*
 * Saved-progress record for one level, holding its number, its score and a map from task keys to
 * completion flags. The four-argument constructor stores whatever map is passed. The other
 * constructors create a new, empty map.
 */
using System;
using System.Collections.Generic;

public class DumpLevel
{
    public int Number { get; set; }
    public int Scores { get; set; }
    public Dictionary<string, bool> ProgressTasks { get; set; }

    public DumpLevel()
    {
        ProgressTasks = new Dictionary<string, bool>();
    }

    public DumpLevel(int number, int scores)
    {
        Number = number;
        Scores = scores;
        ProgressTasks = new Dictionary<string, bool>();
    }

    public DumpLevel(int number, int scores, Dictionary<string, int> upgrades)
    {
        Number = number;
        Scores = scores;
        ProgressTasks = new Dictionary<string, bool>();
    }

    public DumpLevel(int number, int scores, Dictionary<string, int> upgrades, Dictionary<string, bool> progressTask)
    {
        Number = number;
        Scores = scores;
        ProgressTasks = progressTask;
    }

    /// <summary>
    /// For example, this produces "Number: 3, Scores: 120".
    /// </summary>
    public override string ToString()
    {
        return String.Format("Number: {0}, Scores: {1}", Number, Scores);
    }
}
