/*
 * Maps each board type to its prefab through a serialized list of pairs.
 */
namespace Lorrorio.RenmeFen {
using Lorrorio.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameBoardDatabase : IndestructibleSingletonBehaviour<GameBoardDatabase> {
	[SerializeField] private List<GameBoardDefinition> GameBoardDefinitions;

	/// <summary>
	/// Returns the first match. If no entry matches, Find returns null and reading GameBoard throws
	/// NullReferenceException.
	/// </summary>
	public GameObject GetGameBoard(GameBoardType type) => GameBoardDefinitions.Find(x => x.GameBoardType == type).GameBoard;
}

[Serializable]
public class GameBoardDefinition {
	public GameBoardType GameBoardType;
	public GameObject GameBoard;
}
}
