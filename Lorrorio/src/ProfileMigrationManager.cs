/*
 * Upgrades a loaded profile in place: UpdateSave stores the profile and the parsed raw JSON in
 * static fields that the other methods read, then applies steps by SaveVersion. Saves below 2, or
 * with no SaveVersion key, are rebuilt by MigrateToVersion2, which moves old top-level score
 * fields into per-mode records. Saves at version 2 or 3 then have their unfinished game and rating
 * flag reset and end at version 4, so a very old save passes through both steps in one call.
 */
using LitJson;
using Lorrorio.Core;

using UnityEngine;
using System.Collections.Generic;

public static class ProfileMigrationManager
{
	private static ProfileData _pData;
	private static JsonData _jsonData;

	public static void UpdateSave(ProfileData pData, string jsonSave)
	{
		_pData = pData;

		_jsonData = JsonMapper.ToObject(jsonSave);

		// Needs the key check because a save without SaveVersion keeps the constructor's 4 after
		// the overwrite and would otherwise skip migration.
		if (_pData.SaveVersion < 2 || !_jsonData.Keys.Contains("SaveVersion"))
		{
			MigrateToVersion2();
        }

		// This sets SaveVersion to 4, so the version-3 check below does not fire as well.
		if (_pData.SaveVersion == 2)
		{
			ClearGameInProgress(4);
		}
        
        if (_pData.SaveVersion == 3)
        {
            ClearGameInProgress(4);
        }
    }

	public static void ClearGameInProgress(int version)
	{
        // Besides setting the version, this clears RatedGame and drops any unfinished game so that
        // an older snapshot is not resumed.
        _pData.SaveVersion = version;
        _pData.RatedGame = false;

        _pData.GameInProgress = new GameInProgress();
	}

	public static void MigrateToVersion2()
	{
		_pData.SaveVersion = 2;

		// Cap XP at the max level
		int xpTarget = LiveBalancingManager.Instance.Data.XPData.GetXpAtLevel(12);
		_pData.XP = Mathf.Clamp(_pData.XP, 0, xpTarget);

        _pData.GameInProgress = new GameInProgress();

		// Replaces any mode records with a new list seeded with Normal and filled from top-level
		// fields that only the JSON still holds.
		_pData.GameModeStates = new List<GameModeState>();
		GameModeState normalState = new GameModeState();
		normalState.Unlocked = true;
        normalState.GameModeType = GameModeType.Normal;
        _pData.GameModeStates.Add(normalState);

		if (_jsonData.Keys.Contains("GameCount"))
		{
			// Each value is copied only when its key exists; otherwise the count stays 0.
			normalState.GameCount = (int) _jsonData["GameCount"];
        }

        if (_jsonData.Keys.Contains("LifetimeHighScore"))
        {
            normalState.LifetimeHighScore = (int)_jsonData["LifetimeHighScore"];
        }

        if (_jsonData.Keys.Contains("TodayHighScore"))
        {
            normalState.TodayHighScore = (int)_jsonData["TodayHighScore"];
        }

        if (_jsonData.Keys.Contains("ScoreSum"))
        {
            normalState.ScoreSum = (int)_jsonData["ScoreSum"];
        }

        // Rebuild endless
        if (_jsonData.Keys.Contains("UnlockedEndless") && _jsonData["UnlockedEndless"] != null && (bool)_jsonData["UnlockedEndless"])
        {
			GameModeState endlessState = new GameModeState();
			endlessState.Unlocked = true;
			endlessState.GameModeType = GameModeType.Endless;
			_pData.GameModeStates.Add(endlessState);

            if (_jsonData.Keys.Contains("EndlessGameCount"))
            {
				endlessState.GameCount = (int)_jsonData["EndlessGameCount"];
            }

            if (_jsonData.Keys.Contains("EndlessLifetimeHighScore"))
            {
				endlessState.LifetimeHighScore = (int)_jsonData["EndlessLifetimeHighScore"];
            }

            if (_jsonData.Keys.Contains("EndlessTodayHighScore"))
            {
				endlessState.TodayHighScore = (int)_jsonData["EndlessTodayHighScore"];
            }

            if (_jsonData.Keys.Contains("EndlessScoreSum"))
            {
				endlessState.ScoreSum = (int)_jsonData["EndlessScoreSum"];
            }

            if (_jsonData.Keys.Contains("AdEndlessGameCount"))
            {
				endlessState.AdGameCount = (int)_jsonData["AdEndlessGameCount"];
            }
        }

		// Rebuild IAPs

		if (_pData.RemovedAds)
		{
			// Profiles with RemovedAds set also get Extreme, Furious and Marathon unlocked.
			GameModeState extremeState = new GameModeState();
			extremeState.Unlocked = true;
			extremeState.GameModeType = GameModeType.Extreme;
			_pData.GameModeStates.Add(extremeState);

			GameModeState furiousState = new GameModeState();
			furiousState.Unlocked = true;
			furiousState.GameModeType = GameModeType.Furious;
			_pData.GameModeStates.Add(furiousState);

			GameModeState marathonState = new GameModeState();
			marathonState.Unlocked = true;
			marathonState.GameModeType = GameModeType.Marathon;
			_pData.GameModeStates.Add(marathonState);
		}
	}
}
