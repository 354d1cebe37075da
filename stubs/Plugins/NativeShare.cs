// Stand-in for the NativeShare plug-in: prints what the system share sheet would offer.
public static class NativeShare
{
	public static void Share(string body, string subject = null, string artifactUrl = null, string extraText = null,
		string mimeType = "text/plain", bool isUseCaption = false, string chooserText = "Share", string fbAppId = null)
	{
		System.Console.WriteLine($"[share] {chooserText} ({mimeType}): {body} {artifactUrl} {extraText}".TrimEnd());
	}
}
