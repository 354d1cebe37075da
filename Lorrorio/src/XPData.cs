using System;
using UnityEngine;

[Serializable]
public class XPData
{
	/// <summary>
	/// Levels by zero-based index, each with the total XP it starts at, in rising order.
	/// </summary>
	public XPLevelData[] Levels;

	public int GetLevel(int xp)
	{
		int level = 0;
		while (level + 1 < Levels.Length && Levels[level + 1].XP <= xp)
		{
			level++;
		}

		return level;
	}

	/// <summary>
	/// Levels past the last one give the last level's XP.
	/// </summary>
	public int GetXpAtLevel(int level)
	{
		return Levels[Mathf.Clamp(level, 0, Levels.Length - 1)].XP;
	}

	public XPLevelData GetXPLevelData(int xp)
	{
		return Levels[GetLevel(xp)];
	}

	[Serializable]
	public class XPLevelData
	{
		public int XP;
		public int StartLaps;
	}
}
