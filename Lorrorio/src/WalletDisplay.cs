/*
 * Keeps soft and hard currency displays in step with the profile wallet by refreshing them on each
 * profile data change while enabled.
 */
using UnityEngine;

public class WalletDisplay : MonoBehaviour
{
	[SerializeField] CurrencyDisplay _soft = null, _hard = null;
	[SerializeField] bool _updateOnEnable = false;

	void OnEnable()
	{
		SystemEvents.OnProfileDataChange += UpdateCurrency;

		if (_updateOnEnable)
			UpdateCurrency();
	}

	void OnDisable()
	{
		SystemEvents.OnProfileDataChange -= UpdateCurrency;
	}

	public void UpdateCurrency()
	{
		// Unity's bool check skips a display that is unassigned or destroyed.
		if (_soft)
			_soft.Set(new CurrencyAmount(Currency.soft, Profile.Instance.Data.Wallet.Get(Currency.soft)), false);
		if (_hard)
			_hard.Set(new CurrencyAmount(Currency.hard, Profile.Instance.Data.Wallet.Get(Currency.hard)), false);
	}
}
