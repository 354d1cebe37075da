using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Parts that no menu of this version holds, set up as a scene would hold them.
	/// </summary>
	public class PartsTests : GameTest
	{
		/// <summary>
		/// Throws if the path or its Text is absent, so a renamed child fails the test.
		/// </summary>
		private static string Text(Component root, string path) => root.transform.Find(path).GetComponent<Text>().text;

		[Fact]
		public void DeviceTierSetsTheResolutionAndHapticsFollowTheSetting()
		{
			// The tier must be set before Configure, which reads it.
			Graphics.activeTier = GraphicsTier.Tier2;
			Device.Configure();
			Assert.Equal(810, UnityEngine.Screen.width);
			Assert.True(Device.DisablePostProcessingFX);

			Device.HapticFeedback(HapticFeedbackType.ImpactLight);
			Assert.Contains("[vibrate]", Output.ToString());
			LocalSettings.UseVibration = false;
			Device.HapticFeedback(HapticFeedbackType.ImpactLight);
			// Two parts mean exactly one "[vibrate]", so the call with vibration off printed
			// nothing.
			Assert.Equal(2, Output.ToString().Split("[vibrate]").Length);
		}

		[Fact]
		public void WalletSpendsWhatItHoldsAndItsDisplayFollowsTheProfile()
		{
			Launch();
			WalletDisplay display = new GameObject("Wallet").AddComponent<WalletDisplay>();
			Wallet wallet = Profile.Wallet;
			// A failed spend leaves the balance alone: after spending 40, the 60 left is what
			// moves.
			Assert.False(wallet.Spend(new CurrencyAmount(Currency.soft, 101)));
			Assert.True(wallet.Spend(new CurrencyAmount(Currency.soft, 40)));
			Wallet other = new Wallet();
			wallet.TransferTo(other, true);
			Assert.Equal(60, other.Get(Currency.soft));
			Assert.Equal(0, wallet.Get(Currency.hard));

			Profile.Wallet.Add(new CurrencyAmount(Currency.hard, 4));
			// The display is read after the save, which is when it takes the profile's amounts.
			global::Profile.Instance.SaveLocal();
			Assert.Equal("4", Text(display, "_hard/_amount"));
			// The 0 soft shows that the transfer emptied the profile's wallet.
			Assert.Equal("0", Text(display, "_soft/_amount"));
		}

		[Fact]
		public void UnlockDisplayShowsTheLevelUntilReached()
		{
			UnlockDisplay display = new GameObject("Unlock").AddComponent<UnlockDisplay>();
			// Level 5 is needed and 3 reached, so the label shows and the button is off. At 5 the
			// label clears.
			display.Set(5, 3);
			Assert.Equal("LVL 5", Text(display, "_levelText"));
			Assert.False(display.transform.Find("_unlockButton").GetComponent<Button>().interactable);
			display.Set(5, 5);
			Assert.Equal("", Text(display, "_levelText"));
			Assert.True(display.transform.Find("_unlockButton").GetComponent<Button>().interactable);
		}

		[Fact]
		public void PromoPopupLinksAndCloses()
		{
			LaunchPlayed();
			PopupPromo promo = new GameObject("Promo").AddComponent<PopupPromo>();
			promo.Setup(new Texture2D(4, 4), "https://example.com/promo");
			FlowManager.Instance.ShowPopup(promo);
			// The waits let the popup finish showing before the presses and finish closing before
			// the check.
			Do("wait 0.5", "press _linkBtn", "press _closeBtn", "wait 0.5");
			Assert.Contains("[url] https://example.com/promo", Output.ToString());
			Assert.False(FlowManager.Instance.IsCurrentPopup(promo));

			// Setup with no arguments hides the link button.
			promo.Setup();
			Assert.False(promo.transform.Find("_linkBtn").gameObject.activeSelf);
		}

		[Fact]
		public void InventoryAddReplacesTheItemWithTheSameId()
		{
			Inventory inventory = new Inventory();
			inventory.Add(new ItemStatus { id = 3, lvl = 0 });
			inventory.Add(new ItemStatus { id = 3, lvl = 1 });
			// The second Add replaces the first, so one item stays, holding the later lvl.
			Assert.Equal(1, Assert.Single(inventory.Items).lvl);
		}

		[Fact]
		public void BoardDatabaseServesTheRingsBoard()
		{
			LaunchPlayed();
			Assert.NotNull(GameBoardDatabase.Instance.GetGameBoard(GameBoardType.Rings).GetComponent<Grid>());
		}
	}
}
