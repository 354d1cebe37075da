/*
 * Tracks score, laps and the score multiplier for a game and mirrors each change to the HUD. Setup
 * loads starting values from the game config and the saved lifetime high score. PrepareGrid must
 * run before Laps changes or Update runs, since both use the grid and its animator. GameEvents
 * drive everything else. Matches add points, multiplier steps and laps. Launcher lap crossings add
 * or remove laps, and keep-playing grants extra laps. In endless mode laps never change. Update
 * counts the multiplier down between launches while the board is idle.
 */
using Lorrorio.Core;
using UnityEngine;

public class ProgressMonitor : MonoBehaviour
{
    [SerializeField] private GameHud _hud;
    [SerializeField] private PointsVFX _pointsVFXPrefab;
    [SerializeField] private LapsVFX _lapsVFX;
    [SerializeField] private Animator _gameHudAnimator;
    private Grid _grid;

    private Game _game;
    private GameConfig _gc;

    /// <summary>
    /// Animator parameter IDs are hashed once, so the setters do not hash strings on every change.
    /// </summary>
    int _launcherLapMinusParam = Animator.StringToHash("LauncherLapMinus");
    int _launcherLapPlusParam = Animator.StringToHash("LauncherLapPlus");
    int _lapsParam = Animator.StringToHash("Laps");
    [SerializeField] private int _hapticFeedbackMaxLaps;
    
    private int _score = 0;

    public GameStats GameStats { get; private set; }
    
    public int Score
    {
        get { return _score; }
        private set
        {
            _score = value;
            _hud.SetScore(_score);

            // The shown high score follows the score as soon as the score passes it.
            if (_maxHighScore < _score)
            {
                _maxHighScore = _score;
                _hud.SetHighScore(_maxHighScore);
            }
        }
    }

    private int _laps = 0;
    private Animator _gameBoardAnimator;

    public int Laps
    {
        get { return _laps; }
        private set
        {
            int pre = _laps;
            _laps = value;
            // Laps can go below zero internally, but the HUD never shows a negative count.
            _hud.SetLaps(Mathf.Max(_laps, 0));

            // A gain triggers the HUD lap-plus animation and shows the VFX with the gained amount.
            // For example, going from 3 to 5 laps shows 2. A loss triggers the lap-minus animation
            // on both the board and the HUD.
            if (_laps > pre)
            {
                _gameHudAnimator.SetTrigger(_launcherLapPlusParam);
                _lapsVFX.Setup(_laps - pre);
            }
            else if (_laps < pre)
            {
                _gameBoardAnimator.SetTrigger(_launcherLapMinusParam);
                _gameHudAnimator.SetTrigger(_launcherLapMinusParam);
            }

            _gameBoardAnimator.SetInteger(_lapsParam, _laps);
            _gameHudAnimator.SetInteger(_lapsParam, _laps);

            _game.UpdateGameInProgress(true);
        }
    }

    private int _multiplier;

    public int Multiplier
    {
        get { return _multiplier; }
        private set
        {
            _multiplier = value;
            _hud.SetMultiplier(_multiplier);
        }
    }

    private float _multiplierTimer;

    public float MultiplierTimer
    {
        get { return _multiplierTimer; }
        private set
        {
            _multiplierTimer = value;
            // Shows the remaining fraction of one multiplier period, clamped to 0 to 1.
            _hud.SetMultiplierProgress(Mathf.Clamp01(_multiplierTimer / _gc.GameModeData.MultiplierTime));
        }
    }

    private void Awake()
    {
        _game = GetComponent<Game>();
    }

    public void Setup(GameConfig gc)
    {
        ProfileData pd = SingletonBehaviour<Profile>.Instance.Data;

        _gc = gc;
        GameStats = gc.GameStats;

        _endless = gc.Endless;
        _hud.SetEndless(_endless);

        _maxHighScore = pd.GameModeStates.Find(x => x.GameModeType == gc.GameModeData.Type).LifetimeHighScore;
        _hud.SetHighScore(_maxHighScore);

        Score = gc.Score;

        // Written to the field directly, so no animator triggers, lap VFX or game-progress update
        // fire while loading.
        _laps = gc.Laps;
        _hud.SetLaps(_laps);
        GameStats.Laps.Start(_laps);

        // The multiplier never starts below 1, even if the config holds 0.
        Multiplier = Mathf.Max(gc.Multiplier, 1);
        MultiplierTimer = gc.MultiplierTimer;
    }

    public void PrepareGrid(Grid p_grid)
    {
        _grid = p_grid;
        _gameBoardAnimator = _grid.Animator;
    }

    private void OnEnable()
    {
        GameEvents.OnGameStart += OnGameStart;
        GameEvents.OnGameOver += OnGameOver;
        GameEvents.OnKeepPlaying += OnKeepPlaying;
        GameEvents.OnLauncherStart += OnLauncherStart;
        GameEvents.OnLauncherOver += OnLauncherOver;
        GameEvents.OnLauncherLap += OnLauncherLap;
        GameEvents.OnSlotsMatch += OnSlotsMatch;
    }

    private void OnDisable()
    {
        GameEvents.OnGameStart -= OnGameStart;
        GameEvents.OnGameOver -= OnGameOver;
        GameEvents.OnKeepPlaying -= OnKeepPlaying;
        GameEvents.OnLauncherStart -= OnLauncherStart;
        GameEvents.OnLauncherOver -= OnLauncherOver;
        GameEvents.OnLauncherLap -= OnLauncherLap;
        GameEvents.OnSlotsMatch -= OnSlotsMatch;
    }

    private bool _updateLaps;
    private bool _updateMultiplierTimer;
    private bool _endless;
    private int _maxHighScore;

    private void OnGameStart(GameConfig gc)
    {
        _gc = gc;
        GameStats = gc.GameStats;
        // A fresh game counts no laps until the first launch sets _updateLaps. A resumed game
        // counts them right away.
        _updateLaps = gc.Resumed;
        _updateMultiplierTimer = gc.Resumed;
    }

    private void OnGameOver(GameResults gr)
    {
        _updateLaps = false;
        _updateMultiplierTimer = false;
    }

    private void OnKeepPlaying()
    {
        if (!_endless)
        {
            if (_updateLaps)
            {
                int add = SingletonBehaviour<LiveBalancingManager>.Instance.Data.AdsData.KeepPlayingExtraLaps;
                Laps += add;
                GameStats.Laps.Aggregate(add);
            }
        }
    }

    private void OnLauncherStart()
    {
        _updateLaps = true;
        // The multiplier countdown pauses from each launch until OnLauncherOver.
        _updateMultiplierTimer = false;
    }

    private void OnLauncherOver()
    {
        _updateMultiplierTimer = true;
    }

    private void Update()
    {
        // Counts down only while the multiplier is above 1, outside a launch, and while the grid
        // is not filling or consuming.
        if (_updateMultiplierTimer && Multiplier > 1 && !_grid.Animating)
        {
            MultiplierTimer -= Time.deltaTime;
            if (MultiplierTimer <= 0)
            {
                Multiplier--;
                Multiplier = Mathf.Max(Multiplier, 1);
                // Each expiry drops the multiplier by one and restarts the full period. With a
                // multiplier of 3 and a period of 5 seconds, it reaches 2 after 5 seconds and 1
                // after 10, then stops with the timer at 0.
                MultiplierTimer = Multiplier > 1 ? _gc.GameModeData.MultiplierTime : 0;
            }
        }
    }

    private void OnLauncherLap(bool clockwise)
    {
        if (!_endless)
        {
            if (_updateLaps)
            {
                // Launcher reports forward turning as clockwise, so each forward lap costs a lap
                // and each rewind lap gives one back.
                int add = clockwise ? -1 : 1;
                Laps += add;
                GameStats.Laps.Aggregate(add);

                // Haptic feedback plays only on lap losses once the remaining laps reach the
                // configured threshold or fewer.
                if (clockwise && Laps <= _hapticFeedbackMaxLaps)
                {
                    Device.HapticFeedback(HapticFeedbackType.ImpactLight);
                }
            }
        }
    }

    private void OnSlotsMatch(Slot source, System.Collections.Generic.List<Slot> slots, int combo)
    {
        GameModeData gmd = _gc.GameModeData;
        // Launcher fires the event before the merge, so source.Ball still holds the pre-merge data
        // used for points.
        if (source.Ball != null)
        {
            GameStats.Balls.Aggregate(source.Ball.Data.Points);
            if (slots != null && source != null && gmd.IsMatch(slots.Count))
            {
                MatchData md = gmd.GetMatchData(slots.Count);
                BallData newBd = gmd.GetBallData(gmd.GetBallDataIdx(source.Ball.Data) + 1, false);

                GameStats.Balls.Created(newBd.Points);
                // The source ball is not counted. With a multiplier of 2, three matched slots and
                // 10 points per ball, the score gains 2 × 2 × 10 = 40. The multiplier increases
                // only after the points are computed.
                int points = Multiplier * ((slots.Count - 1) * source.Ball.Data.Points);
                Score += points;
                PointsVFX.Create(_pointsVFXPrefab, points, source.transform.position);

                if (md.IncreaseMultiplier)
                {
                    Multiplier++;
                }

                if (!_endless)
                {
                    Laps += md.LapsAdded;
                    GameStats.Laps.Aggregate(md.LapsAdded);
                }

                // A chained merge also adds the mode's combo laps and always raises the multiplier
                // one more step.
                if (combo > 1)
                {
                    if (!_endless)
                    {
                        Laps += gmd.ComboExtraLaps;
                        GameStats.Laps.Aggregate(gmd.ComboExtraLaps);
                    }

                    Multiplier++;
                    GameStats.Combo.Aggregate(combo);
                }

                // Refills the countdown to a full period when the multiplier is above 1 and this
                // match kind asks for it.
                if (Multiplier > 1 && md.ResetMultiplier)
                {
                    MultiplierTimer = gmd.MultiplierTime;
                }

                GameStats.Merge.Aggregate(slots.Count);
            }
        }
    }
}
