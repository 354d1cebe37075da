/*
 * Starts a Branch session at boot and writes the outcome to the console. Deep link data is printed
 * only when the link properties carry control parameters, and any error string is printed
 * otherwise.
 */
namespace Lorrorio.RenmeFen {
using DRAVETIA.MiniJSON;
using UnityEngine;

public static class AttributionLoader {
	public static void Init() {
		Branch.initSession(CallbackWithBranchUniversalObject);
	}

	private static void CallbackWithBranchUniversalObject(BranchUniversalObject buo, BranchLinkProperties linkProps, string error) {
		if (error == null) {
			// A session with no control parameters prints nothing.
			if (linkProps.controlParams.Count > 0) {
				System.Console.WriteLine("Deeplink params : " + buo.ToJsonString() + linkProps.ToJsonString());
			}
		} else {
			System.Console.WriteLine("Error : " + error);
		}
	}
}
}
