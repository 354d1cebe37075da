/*
 * Declares what each platform's social layer must offer, and ScoreData, the entry a top-score
 * fetch hands back with alias, rank and value.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One platform's sign-in, scores and achievements, behind SocialManager.
/// </summary>
public interface ISocialImp
{
	void Init();
	void Authenticate();
	bool IsAvailable();
	string GetUserName();
	void CompleteAchievement(string id);
	void ShowAchievements();
	void SubmitScore(string id, int score, ulong meta);
	void ShowLeaderboards();
	void FetchTopScoresData(string id, bool friendsOnly, ScoreData.TimeScope timeScope, Action<List<ScoreData>> onSuccess, Action onFail);
}

public class ScoreData
{
	public string Alias;
	public int Rank;
	public long Value;
	public string FormattedValue;

	/// <summary>
	/// Selects the period that FetchTopScoresData ranks over.
	/// </summary>
	public enum TimeScope
	{
		allTime,
		daily,
		weekly
	}
}
