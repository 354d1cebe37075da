/*
 * Popup that sells one booster's bundle for soft currency. Setup must run first: it binds the
 * BoosterData, puts its icon on every product image and shows the bundle price and amount.
 * OnClickPurchase then charges BundlePrice, adds BundleAmount boosters to the inventory, saves,
 * records two analytics events and closes. If the player cannot afford it, the general store opens
 * through OpenInBoosterStore.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DRAVETIA;
using DRAVETIA.Core;
using System.Collections.Generic;

public class PopupBoosterStore : Popup
{
    [SerializeField] private Image[] _imageProduct;
    [SerializeField] private Text _price;
    [SerializeField] private TextMeshProUGUI _boosterAmount;
    [SerializeField] private Button BuyButton;
    [SerializeField] private int _displayAmount;

    private BoosterData _boosterData;

    protected override void OnWillShow()
    {
        base.OnWillShow();
    }

    public void HidePopup()
    {
        FlowManager.Instance.HidePopup();
    }

    public void Setup(BoosterData boosterData)
    {
        // The button is made interactable again here because a purchase turns it off and the popup
        // object is reused.
        BuyButton.interactable = true;

        _boosterData = boosterData;
        for (int i = 0; i < _imageProduct.Length; i++)
        {
            _imageProduct[i].sprite = boosterData.Icon;
        }

        _price.text = boosterData.BundlePrice().ToString();
        _boosterAmount.text = boosterData.BundleAmount.ToString();
    }

    public void OnClickPurchase()
    {
        // BundlePrice is read from the settings again for the check, the spend and the analytics
        // event, not taken from the price on display.
        if (Profile.Instance.Data.Wallet.CanAfford(new CurrencyAmount(Currency.soft, _boosterData.BundlePrice())))
        {
            // Disabled before spending so a second tap cannot buy again before the popup hides.
            BuyButton.interactable = false;
            Profile.Instance.Data.Wallet.Spend(new CurrencyAmount(Currency.soft, _boosterData.BundlePrice()));
            // The bundle goes in as an inventory item keyed by the booster's Id, the same key that
            // BoosterSlot reads.
            Profile.Instance.Data.Inventory.Add(new ItemStatus()
            {
                id = _boosterData.Id,
                amount = _boosterData.BundleAmount,
                type = Inventory.Type.Boosters
            });

            // Saves after both the wallet and the inventory have changed, so they are stored
            // together.
            Profile.Instance.SaveLocal();

            CytaTo.Instance.RecordEvent("resourceConsumed", new Dictionary<string, object>() {
                    { "item_id" , "BoosterPurchase"},
                    { "item_type" , "soft_coin"},
                    { "item_amount" , _boosterData.BundlePrice()},
                    { "flow_type" , "sink"},
                    { "flow_name" , $"BoosterPack_{_boosterData.Type}"} });
            CytaTo.Instance.RecordEvent("resourceObtained", new Dictionary<string, object>() {
                    { "item_id" , $"booster_{_boosterData.Type}"},
                    { "item_type" , "Booster"},
                    { "item_amount" , _boosterData.BundleAmount},
                    { "flow_name" , $"BoosterPack_{_boosterData.Type}"} });
            HidePopup();
        }
        else
        {
            FlowManager.Instance.PopupStore.OpenInBoosterStore();
        }

    }


    public void OpenInBooster()
    {
        FlowManager.Instance.PopupStore.OpenInBoosterStore();
    }
}
