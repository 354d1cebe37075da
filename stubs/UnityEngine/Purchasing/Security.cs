// Stand-in for the Unity IAP receipt validator: reads the store's receipt JSON and returns what it holds.
using System;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception
	{
		internal IAPSecurityException(string message, Exception inner = null) : base(message, inner) { }
	}

	public interface IPurchaseReceipt
	{
		string productID { get; }
	}

	/// <summary>Key data for the validator; the stand-in store signs nothing, so there is none.</summary>
	public static class GooglePlayTangle { public static byte[] Data() => Array.Empty<byte>(); }
	public static class AppleTangle { public static byte[] Data() => Array.Empty<byte>(); }

	public class CrossPlatformValidator
	{
		private readonly string _appId;

		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { _appId = appBundleId; }

		private class Receipt : IPurchaseReceipt
		{
			public string productID { get; init; }
			public string transactionID { get; init; }
		}

		/// <summary>Reads a Google Play receipt; throws IAPSecurityException on one that is unreadable or of another app.</summary>
		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			try {
				var receipt = JObject.Parse(unityIAPReceipt);
				if ((string)receipt["Store"] != "GooglePlay")
					throw new IAPSecurityException("Unsupported store: " + receipt["Store"]);
				var payload = JObject.Parse((string)receipt["Payload"]);
				if ((string)payload["packageName"] != _appId)
					throw new IAPSecurityException("Receipt of another app: " + payload["packageName"]);
				var read = new Receipt {
					productID = (string)payload["productId"],
					transactionID = (string)payload["orderId"],
				};
				if (string.IsNullOrEmpty(read.productID) || string.IsNullOrEmpty(read.transactionID))
					throw new IAPSecurityException("Receipt without product or order");
				return new IPurchaseReceipt[] { read };
			} catch (Exception e) when (e is not IAPSecurityException) {
				throw new IAPSecurityException("Unreadable receipt", e);
			}
		}
	}
}
