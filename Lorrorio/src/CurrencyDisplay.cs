/*
 * Shows a currency amount as text beside its icon, with Hide and Show switching both objects
 * together; Set reveals them only when forceShow is true.
 */
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyDisplay : MonoBehaviour
{
    [SerializeField] private Text _amount;
    [SerializeField] private Image _icon;

    public void Set(CurrencyAmount currencyAmount, bool forceShow = false)
    {
        _amount.text = currencyAmount.Amount.ToString();
        // The currency enum value indexes the balancing sprite array directly, so that array's
        // order must match the enum.
        _icon.sprite = SingletonBehaviour<LiveBalancingManager>.Instance.Data.CurrencySprites[(int)currencyAmount.Currency];
        if (forceShow) Show();
    }

    public void Set(Currency type, int amount)
    {
        Set(new CurrencyAmount(type, amount));
    }

    public void Hide()
    {
        _amount.gameObject.SetActive(false);
        _icon.gameObject.SetActive(false);
    }

    public void Show()
    {
        _amount.gameObject.SetActive(true);
        _icon.gameObject.SetActive(true);
    }
}
