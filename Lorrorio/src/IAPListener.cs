/*
 * Applies completed purchases to the player's profile. While enabled it listens for purchase
 * events. On success it counts the purchase, records ad removal, and unlocks every game mode when
 * the product ID matches the endless-unlock product. It then saves locally and refreshes the flow
 * manager if one exists.
 */
using UnityEngine;
using Lorrorio.Core;

//http://docs.unity3d.com/ScriptReference/RequireComponent.html
[RequireComponent(typeof(IAPManager))] 
public class IAPListener : MonoBehaviour
{
	[SerializeField]private IAPData _unlockEndlessIAPData;

	private void OnEnable()
    {
        SystemEvents.OnPurchaseComplete += OnPurchaseComplete;
    }

	private void OnDisable()
    {
        SystemEvents.OnPurchaseComplete -= OnPurchaseComplete;
    }

	private void OnPurchaseComplete(IAPData iap, bool success)
    {
		if (success)
		{
			ProfileData pd = SingletonBehaviour<Profile>.Instance.Data;
			pd.IAPCount++;

			if(iap.RemovesAds)
			{
				pd.RemovedAds = true;
			}

			// Products are compared by ID, not by asset, so any IAPData carrying the same ID also
			// unlocks the game modes.
			if (iap.ProductID == _unlockEndlessIAPData.ProductID)
			{
				pd.UnlockAllGameModeIAP();
			}

			SingletonBehaviour<Profile>.Instance.SaveLocal();

			if (SingletonBehaviour<FlowManager>.Exists)
			{
                SingletonBehaviour<FlowManager>.Instance.Refresh();
			}
		}
    }
}
