/*
 * Persistent singleton that connects Unity IAP to the configured IAPData list. On awake it
 * registers each configured product ID and type and starts store initialization with itself as the
 * listener. The controller and extension provider arrive later through OnInitialized, and until
 * both are set, product lookups and purchases quietly do nothing. Every purchase outcome is
 * reported through SystemEvents.TriggerOnPurchaseComplete together with the matching IAPData,
 * which is null for an ID outside the list. Receipts are validated in ProcessPurchase before
 * success is reported.
 */
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : IndestructibleSingletonBehaviour<IAPManager>, IStoreListener {
	[SerializeField]
	private IAPData[] _iapDataArray = null;
	public IAPData[] IAPDataArray { get { return _iapDataArray; } }

	private IStoreController _storeCtrl = null;
	private IExtensionProvider _extProvider = null;

	/// <summary>
	/// Becomes true only once OnInitialized runs and stays false if OnInitializeFailed is called
	/// instead.
	/// </summary>
	public bool IsInitialized { get { return _storeCtrl != null && _extProvider != null; } }

	protected override void OnSingletonAwake() {
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		// Each entry is dereferenced here, so the serialized array must be assigned and hold no
		// null entries, unlike GetIAPData, which tolerates both.
		for (int i = 0; i < _iapDataArray.Length; i++) {
			IAPData data = _iapDataArray[i];
			builder.AddProduct(data.ProductID, data.ProductType);
		}

		UnityPurchasing.Initialize(this, builder);
	}

	private IAPData GetIAPData(string productId) {
		if (_iapDataArray != null && !string.IsNullOrEmpty(productId)) {
			for (int i = 0; i < _iapDataArray.Length; i++) {
				IAPData data = _iapDataArray[i];
				if (data != null && data.ProductID == productId) {
					return data;
				}
			}
		}

		return null;
	}
	
	public Product GetProduct(string productId) {
		if (IsInitialized) {
			return _storeCtrl.products.WithID(productId);
		}

		return null;
	}
	
	/// <summary>
	/// Only an exception raises a failure event here; when the store is not initialized or the
	/// product is missing or unavailable, it returns with no event. The outcome of a started
	/// purchase arrives later through ProcessPurchase or OnPurchaseFailed.
	/// </summary>
	public void Purchase(string productId) {
		try {
			if (IsInitialized) {
				Product product = _storeCtrl.products.WithID(productId);
				if (product != null && product.availableToPurchase) {
					_storeCtrl.InitiatePurchase(product);
				}
			}
		} catch (System.Exception e) {
            SystemEvents.TriggerOnPurchaseComplete(GetIAPData(productId), false);
            Debug.Log("Purchase: FAIL. Exception during purchase: " + e);
		}
	}

	public void RestorePurchases() {
		if (!IsInitialized) {
			return;
		}

		// Restoring happens only on Apple platforms; elsewhere this returns with no action. The
		// callback only logs, and restored transactions are delivered through ProcessPurchase.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			IAppleExtensions apple = _extProvider.GetExtension<IAppleExtensions> ();
			apple.RestoreTransactions ((bool result) => {
				Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		_storeCtrl = controller;
		_extProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error) {
		Debug.LogError ("OnInitializeFailed:" + error);
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
		if (product != null) {
            SystemEvents.TriggerOnPurchaseComplete(GetIAPData(product.definition.id), false);
            Debug.LogError(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.id, failureReason));
		}
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		bool validPurchase = true;

		// The receipt is checked against the Google Play and Apple tangle data and the application
		// identifier.
		var validator = new UnityEngine.Purchasing.Security.CrossPlatformValidator(UnityEngine.Purchasing.Security.GooglePlayTangle.Data(),
                                                                                   UnityEngine.Purchasing.Security.AppleTangle.Data(),
                                                                                   Application.identifier);
		try {
			var result = validator.Validate(args.purchasedProduct.receipt);
			validPurchase = (result != null);
			// The purchase stays valid only if every product in the validated receipt is one of
			// the configured IDs; the first unknown ID ends the loop with validPurchase false.
			for (int i = 0; i < result.Length && validPurchase; i++) {
				string prodId = result [i].productID;
				bool found = false;
				for (int j = 0; j < _iapDataArray.Length && !found; j++) {
					found = _iapDataArray [j].ProductID == prodId;
				}
				validPurchase = found;
			}
		} catch (UnityEngine.Purchasing.Security.IAPSecurityException) {
			Debug.LogError ("Invalid receipt, not unlocking content");
			validPurchase = false;
		}

		if (!validPurchase) {
			Debug.LogError ("Invalid purchase!");
		}

        // Fires for valid and invalid purchases alike, and the flag tells the listener which.
        SystemEvents.TriggerOnPurchaseComplete(GetIAPData(args.purchasedProduct.definition.id), validPurchase);

        // Complete is returned in both cases, so the store treats the transaction as finished even
        // when validation failed.
        return PurchaseProcessingResult.Complete;
	}
}
