/*
 * Shows the final standings of an ended leaderboard and lets the player claim its coin reward.
 * Setup stores the leaderboard id the claim is recorded against and should run before showing.
 * OnWillShow loads the ended board, and OnLoadScores, subscribed only while enabled, trims the
 * list to the top three plus the player and chooses between the reward and home buttons.
 * ClaimReward and GoToMain both write the leaderboard state to the profile and save before hiding.
 */
using System.Collections.Generic;
using DG.Tweening;
using DRAVETIA;
using DRAVETIA.Core.Extensions;
using DRAVETIA.Leaderboard;
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.UI;

public class PopupLastResult : Popup
{
	public LeaderboardController LeaderboardController;

	[SerializeField] 
	private Text _score;

	[SerializeField] 
	private Text _rewardAmount;

	[SerializeField] 
	private CurrencyDisplay _softReward;

	[SerializeField] 
	private CurrencyDisplay _hardReward;

	[SerializeField] 
	private Button _rewardButton;

	[SerializeField] 
	private Button _homeButton;
	
	private int _scoreNumber;
	private bool _keepSetupScore;

	private int _coinReward;
	private int _orbReward;

	private bool _animating;

	private long _leaderboardId;

	private void OnEnable()
	{
		LeaderboardController.OnLoadScores += OnLoadScores;
	}

	private void OnDisable()
	{
		LeaderboardController.OnLoadScores -= OnLoadScores;
	}

	public void Setup(long leaderboardId)
	{
		_leaderboardId = leaderboardId;
	}
	protected override void OnWillShow()
	{
		LeaderboardController.Setup(LeaderboardStatus.End);
	}

	public void OnLoadScores(int playerScore, LeaderboardStatus leaderboardStatus)
	{
		if (leaderboardStatus != LeaderboardStatus.End) return;

		LeaderboardEntryBase[] entries = LeaderboardController.root.GetComponentsInChildren<LeaderboardEntryBase>();
		LeaderboardEntryPlayer player = LeaderboardController.root.GetComponentInChildren<LeaderboardEntryPlayer>();

		// Entries after the third are hidden; the player's entry is activated again below.
		for (int i = 0; i < entries.Length; i++)
		{
			if (i > 2)
			{
				entries[i].gameObject.SetActive(false);
			}
		}
		
		// With no player entry, the popup closes through GoToMain, which records the board with
		// zero coins.
		if(player == null)
		{
			GoToMain();
			return;
		}
		
		player.gameObject.SetActive(true);

		_coinReward = player.GetCoinReward();

		if (_coinReward > 0)
		{
			_softReward.Set(Currency.soft, _coinReward);
			_softReward.gameObject.SetActive(true);
		}
		else
		{
			_softReward.gameObject.SetActive(false);
		}

		// A positive reward shows the claim button. Otherwise only the home button is offered, so
		// the board is still recorded when the player leaves.
		if (_coinReward > 0)
		{
			_rewardButton.interactable = true;
			_rewardButton.gameObject.SetActive(true);
			_homeButton.gameObject.SetActive(false);
		}
		else
		{
			_rewardButton.gameObject.SetActive(false);
			_homeButton.gameObject.SetActive(true);
		}
	}
	
	public void GoToMain()
	{
		// Marks the leaderboard as handled with a zero reward before closing.
		Profile.Instance.Data.SetLeaderboardState(_leaderboardId, true, 0);
		Profile.Instance.SaveLocal();
		
		FlowManager.Instance.HidePopup();
	}

	public void ClosePopup()
	{
		FlowManager.Instance.HidePopup();
	}

	public void ShareHighScore()
	{
		// Shares whatever text the score label currently holds.
		string msg = "txt_everyplay_content".Localize(_score.text);
		string link = DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.Settings.Game.GetValueOrDefault<string>("ShareLinkURL");
		
		string fbAppId = SingletonBehaviour<FacebookManager>.Instance.GetFacebookAppId();

		string subject = Application.productName;
		NativeShare.Share(msg, null, link, subject, "text/html", true, "Select sharing app", fbAppId);
	}

	public void ClaimReward()
	{
		// The button is disabled before paying, so a second tap cannot add the reward again.
		_rewardButton.interactable = false;
		
		Profile.Instance.Data.SetLeaderboardState(_leaderboardId, true, _coinReward);

		if (_coinReward > 0)
		{
			Profile.Instance.Data.Wallet.Add(new CurrencyAmount(Currency.soft, _coinReward));
			
			DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.RecordEvent("resourceObtained", new Dictionary<string, object>
			{
				{ "item_id", "LeaderboardReward" },
				{ "item_type", "soft_coin" },
				{ "item_amount", _coinReward },
				{ "flow_type", "source" },
				{ "flow_name", "PopupLastResult_LeaderboardReward" }
			});
		}
		
		Profile.Instance.SaveLocal();
		FlowManager.Instance.HidePopup();
	}
}
