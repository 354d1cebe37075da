/*
 * Shows a one-product promotional offer. When the popup opens, its content is hidden behind a
 * loading image. It waits up to three seconds for the offers manager to finish loading and the
 * purchase manager to initialize. If offers report errors or purchasing is still not initialized,
 * the popup closes itself. Otherwise the content is revealed and the buy button is given the
 * product id named in the game settings.
 */
using System;
using DRAVETIA;
using DRAVETIA.Core;
using DRAVETIA.Core.Extensions;
using GamePurchaser;
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.UI;

public class PopupPersonalOffers : Popup
{
    [SerializeField] private GameObject _loadingImage;

    [SerializeField] private CanvasGroup _canvasGroup;

    [SerializeField] private Image _imageProduct;

    [SerializeField] private Text Amount;

    [SerializeField] private Text descountDescription;

    [SerializeField] private Text Price;

    [SerializeField] private Text descountPrice;

    [SerializeField] private GameObject BuyButton;

    public GameObject PlayButton;

    public GameObject PurchaseBlocker;

    public GameModeType SelectedMode = GameModeType.Weekly;

    protected override void OnWillShow()
    {
        base.OnWillShow();
        StartCoroutine(Setup());
    }

    public void HidePopup()
    {
        // Closing this popup also starts play in `SelectedMode`, which is Weekly unless changed.
        FlowManager.Instance.MenuGameModes.Play(SelectedMode);
        FlowManager.Instance.HidePopup();
    }

    private System.Collections.IEnumerator Setup()
    {
        _loadingImage.SetActive(true);
        _canvasGroup.alpha = 0;
        float timeOut = 3f;
        // The loop ends when both managers are ready or when three seconds have passed.
        while ((OffersManager.Instance.IsLoading || !GamePurchaser.PurchaseManager.Instance.IsInitialized()) && timeOut > 0)
        {
            timeOut -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // A timeout while offers are still loading, with no errors and an initialized purchaser,
        // still falls through and shows the content.
        if (OffersManager.Instance.HasErrors || !PurchaseManager.Instance.IsInitialized())
        {
            FlowManager.Instance.HidePopup();
            yield break;
        }

        _loadingImage.SetActive(false);
        _canvasGroup.alpha = 1;

        ShowItem();
    }

    public void ShowItem()
    {
        var counter = 0;

        // The setting is read as a long with a default of 50, then cast to int.
        var coinPackAmount = (int)DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.Settings.Game.GetValueOrDefault("PromoPopupExtraAmount", 50L);
        string packId = String.Empty;

        packId = DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.Settings.Game.GetValueOrDefault("PromoPopupProductAndroid", "laps.coinpack_5");

        // `counter` counts every store offer, not just matches, so the value passed is the 1-based
        // position of the match. A match on the third offer passes 3. If no offer matches, the
        // button is never set up.
        foreach (var offerData in OffersManager.Instance.StoreOffers)
        {
            PersonalOffer _IAP = BuyButton.GetComponent<PersonalOffer>();

            counter++;

            if(offerData.product_store_id == packId)
            {
                _IAP.SetProduct(counter, OnClickPurchase, offerData.offer_id, coinPackAmount);
            }
        }
    }

    public void OnClickPurchase(PurchaseableProduct product)
    {
        if (product != null)
        {
            var productId = product.ProductId;
        }
    }

    /// <summary>
    /// After a purchase, the buy button is swapped for the play button and the blocker is removed.
    /// </summary>
    public void PurchaseCompleted() {

        BuyButton.SetActive(false);
        PlayButton.SetActive(true);
        PurchaseBlocker.SetActive(false);
    }
}
