/*
 * Offers a purchase at its localized price. Yes shows a blocker, closes the popup and starts the
 * purchase; the blocker is removed when the purchase-complete event fires, whether it succeeded or
 * failed.
 */
using Lorrorio.Core;
using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.Purchasing;

public class PopupOfferIAP : Popup
{
    [SerializeField] private FlowLocalizedText _unlockAllPriceText;
    [SerializeField] private IAPData _unlockEndlessIAPData;

    /// <summary>
    /// Subscribed only while enabled, so a disabled popup still clears the blocker only if it stays
    /// enabled.
    /// </summary>
    private void OnEnable()
    {
        SystemEvents.OnPurchaseComplete += OnPurchaseComplete;
    }

    private void OnDisable()
    {
        SystemEvents.OnPurchaseComplete -= OnPurchaseComplete;
    }

    protected override void OnWillShow()
    {
        if (!Profile.Instance.Data.RemovedAds)
        {
            Product unlockEndlessIAPProduct = IAPManager.Instance.GetProduct(_unlockEndlessIAPData.ProductID);
            // Shows "-" when the store has no product loaded for this id.
            string priceString = unlockEndlessIAPProduct != null ? unlockEndlessIAPProduct.metadata.localizedPriceString : "-";
            _unlockAllPriceText.SetTextKey(priceString);
        }
    }

    private void OnPurchaseComplete(IAPData iap, bool success)
    {
        FlowManager.Instance.HideBlocker();
    }

    public void OnClickButtonYes()
    {
        // The blocker stays up after the popup hides, until OnPurchaseComplete takes it down.
        FlowManager.Instance.ShowBlocker();

        FlowManager.Instance.HidePopup();
        IAPManager.Instance.Purchase(_unlockEndlessIAPData.ProductID);
    }

    public void OnClickButtonNo()
    {
        FlowManager.Instance.HidePopup();
    }
}
