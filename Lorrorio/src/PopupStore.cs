/*
 * Shows the store popup and hides the banner ad each time it opens. The popup shows a loading
 * image, then waits up to five seconds for offers to load and purchasing to initialize. On its
 * first showing only, it builds one button for each store offer and sets the promo text from
 * settings. The buttons are clones of a template, placed one template height apart, and the scroll
 * content grows to fit them. `OpenInGame` and `CloseInGame` share the static `Game.openStore` flag
 * so that closing returns to the timed prompt.
 */
using DRAVETIA;
using DRAVETIA.Core;
using DRAVETIA.Core.Extensions;
using GamePurchaser;
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.UI;

public class PopupStore : Popup
{
    private bool isInit;

    public GameObject _loadingImage;

    public CanvasGroup _canvasGroup;

    public GameObject _removeAdsText;

    public Sprite[] _productImages;

    #region the loop version

    public GameObject Prefab_IAP;

    public RectTransform contentRect;

    #endregion

    public Text PromoText;
    long discountAmount;

    public GameObject PurchaseBlocker;

    public void HidePopup()
    {
        FlowManager.Instance.HidePopup();
    }

    protected override void OnWillShow()
    {
        base.OnWillShow();

        AdsManager.Instance.HideBanner();
        StartCoroutine(Setup());
    }

    private System.Collections.IEnumerator Setup()
    {
        _loadingImage.SetActive(true);
        _canvasGroup.alpha = 0;
        float timeOut = 5f;
        // No error check follows this wait, so after a timeout the items are built from whatever
        // offers are loaded.
        while ((OffersManager.Instance.IsLoading || !PurchaseManager.Instance.IsInitialized()) && timeOut > 0)
        {
            timeOut -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // Later showings only wait and reveal, so the item list is never rebuilt once `isInit` is
        // set.
        if (!isInit)
        {
            ShowItems();

            // Promo text is cleared unless the setting is on; it defaults to off, and the discount
            // defaults to 10.
            if (!DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.Settings.Game.GetValueOrDefault("PromoNotificationEnabled", false))
            {
                PromoText.text = string.Empty;
            }
            else
            {
                discountAmount = DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.Settings.Game.GetValueOrDefault("PromoNotificationDiscountAmount", 10L);
                PromoText.text = "txt_special_offer_long".Localize(discountAmount);
            }
            isInit = true;
        }

        _loadingImage.SetActive(false);
        _canvasGroup.alpha = 1;
    }

    public void CloseInGame()
    {
        // The timed prompt comes back only when the store was opened through `OpenInGame`.
        // Clearing the flag stops a second close from reopening it.
        if (Game.openStore)
        {
            FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupTimedPrompt);
            Game.openStore = false;
        }
    }

    public void OpenInGame()
    {
        FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupStore);
        Game.openStore = true;
    }

    public void CheckAdsTextStatus()
    {
        // The remove-ads text is shown only when this setting is on; it defaults to off.
        if (DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.Settings.Game.GetValueOrDefault("RemoveAdsTextEnabled", false))
        {
            _removeAdsText.SetActive(true);
        }
        else
        {
            _removeAdsText.SetActive(false);
        }
    }

    #region the new loop version
    public void ShowItems()
    {
        var counter = 0;

        // Entries are placed down from the template's position, one template height apart.
        RectTransform initialRect = Prefab_IAP.GetComponent<RectTransform>();

        float height = initialRect.rect.height;

        Vector3 pos = initialRect.localPosition;

        foreach (var offerData in OffersManager.Instance.StoreOffers)
        {
            // The content height grows with each offer. With a height of 200, the third offer sets
            // it to 600.
            contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height * (counter + 1));

            var IAPObject = Instantiate(Prefab_IAP.gameObject);
            // Passing false keeps the clone's local values, so the position set below is relative
            // to the template's parent.
            IAPObject.transform.SetParent(Prefab_IAP.transform.parent, false);

            IAP_Buttons specialIAP_Button = IAPObject.GetComponent<IAP_Buttons>();


            RectTransform IAPRect = IAPObject.GetComponent<RectTransform>();
            IAPRect.localPosition = pos;


            pos += Vector3.down * height;

            IAPObject.SetActive(true);

            counter++;

            // `counter` was already incremented, so numbering starts at 1. Each offer's `image_id`
            // must be a valid index into `_productImages`.
            specialIAP_Button.SetProduct(counter, OnClickPurchase, _productImages[offerData.image_id], offerData.offer_id);
        }


        // The template is hidden after cloning, so only the clones are visible.
        Prefab_IAP.SetActive(false);
    }

    #endregion


    public void OnClickPurchase(PurchaseableProduct product)
    {
        if (product != null)
        {
            var productId = product.ProductId;
        }
    }
}
