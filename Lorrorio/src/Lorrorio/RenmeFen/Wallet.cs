/*
 * Serializable map from currency to an integer balance. A currency with no entry reads as 0. Spend
 * and TransferTo build on Add, Get and CanAfford.
 */
namespace Lorrorio.RenmeFen
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	[Serializable]
	public class Wallet
	{
		[SerializeField] private Dictionary<Currency, int> _dict;

		public Wallet()
		{
			_dict = new Dictionary<Currency, int>();
		}

		/// <summary>
		/// Copies the entries, so later changes to either wallet do not affect the other.
		/// </summary>
		public Wallet(Wallet other)
		{
			_dict = new Dictionary<Currency, int>(other._dict);
		}

		/// <summary>
		/// Creates the entry at 0 when it is missing, then adds the amount.
		/// </summary>
		public void Add(CurrencyAmount ca)
		{
			if (!_dict.ContainsKey(ca.Currency))
			{
				_dict.Add(ca.Currency, 0);
			}

			_dict[ca.Currency] += ca.Amount;
		}

		public int Get(Currency c)
		{
			if (_dict.ContainsKey(c))
			{
				return _dict[c];
			}

			return 0;
		}

		public bool CanAfford(CurrencyAmount price) => Get(price.Currency) >= price.Amount;

		/// <summary>
		/// Returns false and changes nothing when the balance is too low. Example: 30 coins against
		/// a price of 50 returns false.
		/// </summary>
		public bool Spend(CurrencyAmount price)
		{
			if (CanAfford(price))
			{
				// A price of 0 for an absent currency passes CanAfford, returns true and adds no
				// entry.
				if (_dict.ContainsKey(price.Currency))
				{
					_dict[price.Currency] -= price.Amount;
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Adds each balance to the other wallet. Example: this wallet holds 50 coins and the other
		/// holds 20, so the other ends with 70. Without clear, both wallets keep the amounts.
		/// </summary>
		public void TransferTo(Wallet other, bool clear)
		{
			if (other != null)
			{
				foreach (KeyValuePair<Currency, int> pair in _dict)
				{
					other.Add(new CurrencyAmount(pair.Key, pair.Value));
				}

				if (clear)
				{
					Clear();
				}
			}
		}

		public void Clear()
		{
			_dict.Clear();
		}
	}
}
