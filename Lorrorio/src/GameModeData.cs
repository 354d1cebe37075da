/*
 * Serializable per-mode configuration holding the board type, unlock level, leaderboard
 * identifiers, ball and match tables, and tuning values exposed through read-only properties. Ball
 * lookups either clamp the index into the table or, on request, return null when it is out of
 * range. Match lookups clamp a count to the last entry, so larger counts reuse it. GetNextBallData
 * refills a caller-supplied weight list with the eligible balls on each call and picks one of them
 * by weight.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class GameModeData {
	public GameModeType Type;
	public GameBoardType GameBoardType;

	public bool Endless;
	public int LevelUnlock;
	public int KeepPlayingBorderConsume;
	public string LeaderboardAndroidId;
	public string LeaderboardIosId;
    public long LeaderboardCytaToId;

	[Header("BALLS")]
	[SerializeField]
	public BallData[] _ballData;

	[Header("MATCHES")]
	[SerializeField]
	public MatchData[] _matchData;

	[Header("SPEEDS")]
	[SerializeField]
	private float _launcherSpeed = 150;

	[SerializeField]
	private float _launcherRewindSpeed = 300;

	[SerializeField]
	private float _launcherRewindAngle = 90;

	[SerializeField]
	private float _ballLaunchSpeed = 10;

	[SerializeField]
	private float _ballMoveSpeed = 10;

	[Header("COMBOS")]
	[SerializeField]
	private int _comboExtraLaps = 3;

	[Header("TIMES")]
	[SerializeField]
	private float _multiplierTime = 5;

	[Header("SETUP")]
	[SerializeField]
	private int _minInitBallCount = 4;

	[SerializeField]
	private int _maxInitBallCount = 6;


	public float LauncherSpeed { get { return _launcherSpeed; } }
	public float LauncherRewindSpeed { get { return _launcherRewindSpeed; } }
	public float LauncherRewindAngle { get { return _launcherRewindAngle; } }
	public float BallLaunchSpeed { get { return _ballLaunchSpeed; } }
	public float BallMoveSpeed { get { return _ballMoveSpeed; } }
	public int ComboExtraLaps { get { return _comboExtraLaps; } }
	public float MultiplierTime { get { return _multiplierTime; } }
	public int MinInitBallCount { get { return _minInitBallCount; } }
	public int MaxInitBallCount { get { return _maxInitBallCount; } }

	/// <summary>
	/// Compares by reference and returns the first matching position, or -1 for null or a ball not
	/// in the table.
	/// </summary>
	public int GetBallDataIdx(BallData data) {
		if (data != null) {
			for (int i = 0; i < _ballData.Length; i++) {
				if (_ballData[i] == data) {
					return i;
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// With outOfBoundsNull false the index is clamped: with 3 entries, idx -2 gives entry 0 and
	/// idx 7 gives entry 2, and null comes back only for an empty table.
	/// </summary>
	public BallData GetBallData(int idx, bool outOfBoundsNull = false) {
		if (outOfBoundsNull) {
			return (idx >= 0 && idx < _ballData.Length) ? _ballData[idx] : null;
		}
		return _ballData.Length > 0 ? _ballData [Mathf.Clamp (idx, 0, _ballData.Length - 1)] : null;
	}

	/// <summary>
	/// A ball qualifies if it is non-null, not the exception, and either Mandatory or at an index
	/// up to highestBallDataIdx; with [A,B,C] and highest 1, A and B qualify, and C only if
	/// mandatory.
	/// </summary>
	public BallData GetNextBallData(List<WeightedValue<BallData>> bdWeights, BallData exception, int highestBallDataIdx) {
		bdWeights.Clear();
		for (int i = 0; i < _ballData.Length; i++) {
			BallData bd = _ballData[i];
			if (bd != null && bd != exception) {
				if (bd.Mandatory || i <= highestBallDataIdx) {
					bdWeights.Add(WeightedValue.Create(bd.Weight, bd));
				}
			}
		}

		// When filtering leaves nothing, entry 0 is offered with weight 1 even if it is the
		// excluded ball, e.g. a one-entry table whose only ball is the exception.
		if (bdWeights.Count == 0 && _ballData.Length>0) {
			bdWeights.Add(WeightedValue.Create(1f, _ballData[0]));
		}

		return WeightedValue.ChooseByWeight (bdWeights);
	}

	public MatchData GetMatchData(int count) {
		// A count past the end reuses the last entry; an empty table yields a fresh default
		// MatchData.
		return _matchData.Length > 0 ? _matchData [Mathf.Clamp (count, 0, _matchData.Length - 1)] : new MatchData();
	}

	public bool IsMatch(int count) {
		return GetMatchData (count).IsMatch;
	}

	public string GetLowerCaseName() {
		return Type.ToString ().ToLower ();
	}
}
