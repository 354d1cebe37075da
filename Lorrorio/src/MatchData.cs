/*
 * Inspector-set rules for one kind of match: whether it counts, whether it refreshes or raises the
 * score multiplier, and how many laps it adds. ProgressMonitor reads these when slots merge.
 */
using System;
using UnityEngine;

[Serializable]
public class MatchData
{
    [SerializeField] private bool _isMatch;
    [SerializeField] private bool _resetMultiplier;
    [SerializeField] private bool _increaseMultiplier;
    [SerializeField] private int _lapsAdded;

    public bool IsMatch
    {
        get { return _isMatch; }
    }

    public bool ResetMultiplier
    {
        get { return _resetMultiplier; }
    }

    public bool IncreaseMultiplier
    {
        get { return _increaseMultiplier; }
    }

    public int LapsAdded
    {
        get { return _lapsAdded; }
    }
}
