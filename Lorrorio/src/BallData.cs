using System;
using UnityEngine;

/// <summary>
/// One ball tier of a game mode; balls match on Points alone.
/// </summary>
[Serializable]
public class BallData
{
	public int Points;
	public string Caption;
	public Color Color;
	public Color FontColor;
	public float CharacterSize = 1f;

	public bool UseOverlay;
	public Color OverlayColor;
	public Gradient OverlayVFXGradient;
	public Gradient LauncherTrailGradient;
	public Gradient LauncherVFXGradient;
	public Gradient MergeVFXGradient;

	[Header("DRAW")]
	public bool Mandatory;
	public float Weight = 1f;
}
