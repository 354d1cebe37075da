/// <summary>
/// Record of a finished game's score, duration, high-score flags and XP.
/// </summary>
public class GameResults
{
    public int Score = 0;
    public int Duration = 0;
    public bool NewHighScore = false;
    public bool NewTodayHighScore = false;
    public int AverageScoreDelta = 0;
    public int XP = 0;
}
