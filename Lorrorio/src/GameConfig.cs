/*
 * Holds the mutable state of one game run: score, laps, multiplier timer, current and next ball
 * data, grid ball data and the stats collector.
 */
using System.Collections.Generic;

public class GameConfig
{
    public bool Resumed = false;
    public bool Endless = false;
    public bool UsedKeepPlaying = false;
    public int UsedKeepPlayingAmount = 0;

    public int Score = 0;

    public int Laps = 0;

    public int Multiplier;
    public float MultiplierTimer = 0f;

    public BallData CurrentBallData;
    public BallData NextBallData;
    public GameModeData GameModeData;

    public GameStats GameStats;

    public List<BallData> GridBallData;
}
