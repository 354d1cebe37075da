/*
 * Names the backend environment given to StartSDK, which only logs it.
 */
namespace DRAVETIA
{
	public enum Environment
	{
		Sandbox,
		Production
	}
}
