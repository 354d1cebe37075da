namespace Lorrorio.Core {
using System.Collections.Generic;

/// <summary>
/// Marks a type that may hold the input blocker.
/// </summary>
public interface IBlockerRequestor {
}

/// <summary>
/// Input is blocked while any requestor holds the blocker. A destroyed requestor no longer holds
/// it.
/// </summary>
public static class UIManager {
	private static readonly HashSet<object> _requestors = new HashSet<object>();

	public static bool IsBlocked {
		get {
			_requestors.RemoveWhere(r => r is UnityEngine.Object o && o == null);
			return _requestors.Count > 0;
		}
	}

	public static void RequestBlocker<T>(T requestor) where T : IBlockerRequestor {
		_requestors.Add(requestor);
	}

	public static void ReleaseBlocker<T>(T requestor) where T : IBlockerRequestor {
		_requestors.Remove(requestor);
	}
}
}
