/*
 * Enums shared across game modes, boards, buttons and currencies, plus a serializable
 * currency-and-amount pair that the wallet's start values use.
 */
using System;

public enum GameModeType
{
	Normal,
	Endless,
	Extreme,
	Furious,
	Marathon
}

public enum GameBoardType
{
	Rings
}

public enum ButtonState
{
	Unlocked,
	Locked,
	Ad
}

public enum Currency
{
	soft,
	hard
}

[Serializable]
public struct CurrencyAmount
{
	public Currency Currency;
	public int Amount;

	public CurrencyAmount(Currency currency, int amount)
	{
		Currency = currency;
		Amount = amount;
	}
}
