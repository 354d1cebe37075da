// Stand-in for the Branch attribution SDK: a session that was not opened from a link.
using System.Collections.Generic;
using System.Text.Json;

public class BranchUniversalObject
{
	public string ToJsonString() => JsonSerializer.Serialize(this);
}

public class BranchLinkProperties
{
	public Dictionary<string, string> controlParams { get; } = new Dictionary<string, string>();
	public string ToJsonString() => JsonSerializer.Serialize(this);
}

public class Branch
{
	public delegate void BranchCallbackWithBranchUniversalObject(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string error);

	public static void initSession(BranchCallbackWithBranchUniversalObject callback)
	{
		callback(new BranchUniversalObject(), new BranchLinkProperties(), null);
	}
}
