using UnityEngine;

/// <summary>
/// Gives the game its balancing data asset.
/// </summary>
public class LiveBalancingManager : IndestructibleSingletonBehaviour<LiveBalancingManager>
{
	[SerializeField] private LiveBalancingData _data;

	public LiveBalancingData Data
	{
		get { return _data; }
	}
}
