// Stand-in for Fabric Crashlytics: no crash reports are sent; the user id it would tag them with is printed.
namespace Fabric.Crashlytics
{
	public class Crashlytics
	{
		public static void SetUserIdentifier(string identifier)
		{
			System.Console.WriteLine("[crashlytics] user id " + identifier);
		}
	}
}
