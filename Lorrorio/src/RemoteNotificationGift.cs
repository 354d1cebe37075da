/*
 * Shows a coin gift from a pending remote notification and pays it out. Init takes the first
 * pending notification from the notifications manager, and when its type is "gift", GetGift reads
 * its "val" entry, shows the amount and reveals the gift icon. OpenGift then hides the icon and
 * opens the popup, and ClaimReward adds the coins to the profile wallet, records the event and
 * saves. _coinReward carries the amount between these calls.
 */
using DRAVETIA;
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.UI;

public class RemoteNotificationGift : MonoBehaviour
{
    [SerializeField] private CanvasGroup _giftIcon;
    [SerializeField] private GameObject _giftPopup;
    [SerializeField] private Text _giftAmount;
    [SerializeField] private Button _claimButton;

    private int _coinReward;

    public void Init()
    {
        if (SingletonBehaviour<RemoteNotificationsManager>.Instance.NotificationsPending.Count > 0)
        {
            var notification = SingletonBehaviour<RemoteNotificationsManager>.Instance.NotificationsPending[0];
            if(notification.Type == "gift"){
                GetGift(notification.Data);
            }
            // The notification is removed whether or not it is a gift, so each Init call consumes
            // at most one and leaves any others for later calls.
            SingletonBehaviour<RemoteNotificationsManager>.Instance.NotificationsPending.RemoveAt(0);
        }
    }

    private void GetGift(System.Collections.Generic.Dictionary<string, object> notificationData)
    {
        try{
            object val;
            // A missing key leaves val null, so nothing is shown. If Convert.ToInt32 throws on
            // text like "abc", the amount text is already set but the icon stays hidden.
            notificationData.TryGetValue("val", out val);
            if(val != null){
                _giftAmount.text = val.ToString();
                _coinReward = System.Convert.ToInt32(val);
                _giftIcon.alpha = 1.0f;
                _giftIcon.interactable = true;
            }
        }
        catch(System.Exception e)
        {
            Debug.LogError("Unable to parse RemoteNotificationGift Data. Error: " + e);   
        }
    }

    public void OpenGift(){
        _giftPopup.SetActive(true);

        _giftIcon.alpha = 0.0f;
        _giftIcon.interactable = false;

        _claimButton.interactable = true;
    }

    public void ClaimReward(){
        _claimButton.interactable = false;

        // A zero reward, as when no gift was parsed, adds no coins and records no event. The
        // profile is still saved and the popup is still closed.
        if (_coinReward > 0)
        {
            SingletonBehaviour<Profile>.Instance.Data.Wallet.Add(new CurrencyAmount(Currency.soft, _coinReward));
            
            DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.RecordEvent("resourceObtained",
            new System.Collections.Generic.Dictionary<string, object>()
            {
                {"item_id", "NotificationGiftReward"},
                {"item_type", "soft_coin"},
                {"item_amount", _coinReward},
                {"flow_type", "source"},
                {"flow_name", "MenuMain_NotificationGift"},
            });
        }

        SingletonBehaviour<Profile>.Instance.SaveLocal();

        _giftPopup.gameObject.SetActive(false);
    }
}
