/*
 * Runs the launcher that orbits the grid and fires balls into it. PlayCR is the main loop: it
 * turns the start point each frame, reads a touch, and either lands the current ball in the slot
 * FindFreeSlot picks or swaps the current and next balls. After a landing, MergingCR repeatedly
 * merges matching groups, cascades balls down into emptied slots, and rewinds the launcher by a
 * set angle per merge. Lap crossings, launches and matches are reported through GameEvents, which
 * ProgressMonitor turns into laps, score and multiplier. OnGameOver clears _canLaunch, which ends
 * every loop and wait here.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using UnityEngine;

public class Launcher : MonoBehaviour
{
    private GameHud _hud;

    [SerializeField] private Grid _grid;

    [SerializeField] private Transform _start;
    [SerializeField] private TrailRenderer _rewindTrail;
    [SerializeField] private GameObject _lapMarker;

    [SerializeField] private Transform _aiming;
    [SerializeField] private SFXData _launchSFX;
    [SerializeField] private SFXData _switchSFX;
    [SerializeField] private SFXData _rewindSFX;
    [SerializeField] private SFXData[] _comboSFXs;

    private GameConfig _gc;
    private SimTouch _touch;
    private Ball _ballPrefab;
    private Vector3 _startInitPos;
    private Ball _current;

    private bool _canLaunch;
    private List<Slot> _matches;
    private List<WeightedValue<BallData>> _bdWeights;

    public BallData CurrentBall { get; private set; }
    public BallData NextBall { get; private set; }
    /// <summary>
    /// Highest ball-data index produced by a merge in this run. PlayCR resets it to 0, and it is
    /// passed to GetNextBallData when picking upcoming balls.
    /// </summary>
    public int HighestBallDataIdx { get; private set; }
    /// <summary>
    /// Signed total of degrees turned since PlayCR started. Forward turning adds to it and rewinds
    /// subtract, and lap crossings are read from it.
    /// </summary>
    public float Angle { get; private set; }

    private void Awake()
    {
        _hud = SingletonBehaviour<FlowManager>.Instance.GameHud;

        _rewindTrail.enabled = false;

        // Saved so Cleanup can put the orbiting start point back where it began.
        _startInitPos = _start.position;

        _matches = new List<Slot>();
        _bdWeights = new List<WeightedValue<BallData>>();
    }

    public void Setup(Ball ballPrefab, bool lapMarkerActive)
    {
        _ballPrefab = ballPrefab;

        _lapMarker.SetActive(lapMarkerActive);
    }

    public void Activate()
    {
        // Stops any previous play loop, and the merge coroutines it started, so only one PlayCR
        // drives the launcher.
        StopAllCoroutines();
        StartCoroutine(PlayCR());
    }

    private void OnEnable()
    {
        GameEvents.OnGameStart += OnGameStart;
        GameEvents.OnGameOver += OnGameOver;
    }

    private void OnDisable()
    {
        GameEvents.OnGameStart -= OnGameStart;
        GameEvents.OnGameOver -= OnGameOver;
    }

    private void OnGameStart(GameConfig gc)
    {
        _gc = gc;
        // A resumed game brings its saved current and next balls in the config. Otherwise both are
        // generated, and the current ball is passed in when picking the next.
        CurrentBall = gc.CurrentBallData ?? _gc.GameModeData.GetNextBallData(_bdWeights, null, HighestBallDataIdx);
        NextBall = gc.NextBallData ?? _gc.GameModeData.GetNextBallData(_bdWeights, CurrentBall, HighestBallDataIdx);

        _hud.SetNextBall(NextBall);
    }

    private void OnGameOver(GameResults gr)
    {
        // Clearing this ends PlayCR's loop and cuts short every animation wait in PlayCR,
        // MergingCR and WaitForBallsMoveCR.
        _canLaunch = false;
    }

    private void SpawnBall()
    {
        // Does nothing while a ball is already waiting, so repeated calls never stack balls at the
        // start point.
        if (_current == null && CurrentBall != null)
        {
            _current = Ball.Create(_ballPrefab, CurrentBall);
            _current.transform.SetParent(_start, false);
            _current.transform.localPosition = Vector3.zero;

            _current.Spawn(true);

            GameEvents.TriggerOnLauncherReady();
        }
    }

    private void RotateStart(float delta)
    {
        // Laps are floor(Angle / 360). Going from 359 to 361 degrees moves from lap 0 to lap 1 and
        // reports true. Rewinding from 361 to 359 reports false, because delta is negative.
        int lastLap = Mathf.FloorToInt(Angle / 360);
        _start.RotateAround(_grid.transform.position, Vector3.back, delta);
        // RotateAround also turns the object, so the rotation is reset to keep the held ball
        // upright.
        _start.rotation = Quaternion.identity;

        // Points the aim marker along the line from the grid's center out through the start point.
        _aiming.up = _aiming.position - _grid.transform.position;

        Angle += delta;

        int currentLap = Mathf.FloorToInt(Angle / 360);
        if (lastLap != currentLap)
        {
            GameEvents.TriggerOnLauncherLap(delta >= 0);
        }
    }

    private IEnumerator PlayCR()
    {
        SpawnBall();

        List<Slot> sources = new List<Slot>();

        HighestBallDataIdx = 0;
        Angle = 0;
        _canLaunch = true;

        while (_canLaunch)
        {
            // Turning and input both pause while no ball is ready or the grid is filling or
            // consuming.
            while (!_canLaunch || _current == null || _grid.Animating)
            {
                yield return null;
            }

            // Abs keeps play-time turning in the positive direction, and only MergingCR's rewind
            // passes a negative delta.
            RotateStart(Mathf.Abs(_gc.GameModeData.LauncherSpeed) * Time.deltaTime);

            TouchUtils.UpdateSimTouch(ref _touch, 0);

            // Screen y counts up from the bottom, so only touches in the lower three quarters of
            // the screen start an action.
            bool inputTest = _touch.Phase == TouchPhase.Began &&
                             _touch.Position.y <= Screen.height * 0.75f;
            if (inputTest && !_grid.Animating
                && SingletonBehaviour<FlowManager>.Instance.IsCurrentMenu(SingletonBehaviour<FlowManager>.Instance.GameHud))
            {
                GameEvents.TriggerOnLauncherStart();

                Slot slot = _grid.FindFreeSlot(_start.position);
                if (slot != null)
                {
                    slot.Assign(_current);
                    // worldPositionStays is true, so the ball keeps its place and MoveToLocalZero
                    // animates it into the slot.
                    _current.transform.SetParent(slot.transform, true);
                    _current.MoveToLocalZero(_gc.GameModeData.BallLaunchSpeed, true);

                    _launchSFX.Play(1);

                    while (_canLaunch && _current.Animating)
                    {
                        yield return null;
                    }

                    // The ball now belongs to the slot, so SpawnBall is free to create the next
                    // one.
                    _current = null;

                    sources.Clear();
                    sources.Add(slot);

                    yield return StartCoroutine(MergingCR(sources));

                    GameEvents.TriggerOnLauncherOver();

                    // After game over the balls are not advanced, and no new ball is spawned.
                    if (_canLaunch)
                    {
                        CurrentBall = NextBall;
                        NextBall = _gc.GameModeData.GetNextBallData(_bdWeights, NextBall, HighestBallDataIdx);

                        SpawnBall();
                        _hud.SetNextBall(NextBall);
                    }
                }
                else
                {
                    // With no valid landing slot, the tap swaps the current and next balls instead
                    // of launching.
                    BallData switchBall = CurrentBall;
                    CurrentBall = NextBall;
                    NextBall = switchBall;

                    _current.Switch(CurrentBall);
                    _hud.SetNextBall(NextBall);

                    _switchSFX.Play(1);

                    while (_canLaunch && _current.Animating)
                    {
                        yield return null;
                    }

                    GameEvents.TriggerOnLauncherOver();
                }
            }

            yield return null;
        }
    }

    private IEnumerator MergingCR(List<Slot> sources)
    {
        _rewindTrail.Clear();
        _rewindTrail.enabled = true;

        int combo = 0;
        while (_canLaunch && sources.Count > 0)
        {
            // After a match, the source stays at the head of the list and is checked again with
            // its merged ball, so chain merges happen in place. It is removed only once it no
            // longer matches.
            Slot source = sources[0];

            _matches.Clear();
            source.FillMatches(_matches, source.Ball);

            if (_gc.GameModeData.IsMatch(_matches.Count))
            {
                combo++;
                // This fires before any ball moves or merges, so listeners see the source's
                // pre-merge ball and a count that includes the source.
                GameEvents.TriggerOnSlotsMatch(source, _matches, combo);

                if (_comboSFXs.Length > 0)
                {
                    // Combo 1 plays the first sound, and any combo past the array's end keeps
                    // playing the last one. With 3 sounds, combo 5 plays index 2.
                    _comboSFXs[Mathf.Clamp(combo - 1, 0, _comboSFXs.Length - 1)].Play(1);
                }

                // The source keeps its ball and receives the merged result. Only the other matched
                // slots are emptied and their balls pulled into it.
                _matches.Remove(source);

                List<Ball> balls = new List<Ball>();
                for (int i = 0; i < _matches.Count; i++)
                {
                    Slot s = _matches[i];
                    Ball b = s.Ball;
                    s.Assign(null);

                    balls.Add(b);
                    b.transform.SetParent(source.transform, true);
                    b.MoveToLocalZero(_gc.GameModeData.BallMoveSpeed, false);
                }

                yield return StartCoroutine(WaitForBallsMoveCR(balls));

                for (int i = 0; i < balls.Count; i++)
                {
                    balls[i].Free();
                }

                // The merged ball becomes the data at the next index. With the source at index 2,
                // it becomes index 3, and HighestBallDataIdx rises to at least 3.
                int sourceBdIdx = _gc.GameModeData.GetBallDataIdx(source.Ball.Data);
                int nextBdIdx = sourceBdIdx + 1;
                BallData nextBd = _gc.GameModeData.GetBallData(nextBdIdx, false);

                HighestBallDataIdx = Mathf.Max(HighestBallDataIdx, nextBdIdx);

                source.Ball.Merge(nextBd, combo);
                while (_canLaunch && source.Ball.Animating)
                {
                    yield return null;
                }

                balls.Clear();

                // Each emptied slot takes the highest-scoring ball among its high neighbors. The
                // slot that ball leaves is queued as a new target, so gaps travel outward ring by
                // ring. Every refilled slot is added to sources to be checked for a match.
                List<Slot> cascadeTargets = new List<Slot>(_matches);
                while (cascadeTargets.Count > 0)
                {
                    Slot s = cascadeTargets[0];
                    Slot high = s.GetHighCascadingNeighbor();
                    if (high != null)
                    {
                        Ball b = high.Ball;
                        high.Assign(null);
                        s.Assign(b);

                        if (!balls.Contains(b))
                        {
                            balls.Add(b);
                        }

                        b.transform.SetParent(s.transform, true);

                        sources.Add(s);
                        cascadeTargets.Add(high);
                    }

                    cascadeTargets.RemoveAt(0);
                }

                for (int i = 0; i < balls.Count; i++)
                {
                    balls[i].MoveToLocalZero(_gc.GameModeData.BallMoveSpeed, false);
                }

                yield return StartCoroutine(WaitForBallsMoveCR(balls));

                // Turns the launcher back by the configured angle in per-frame steps, and the last
                // step is trimmed so the total is exact. With 30 degrees at 12 per frame, the
                // steps are 12, 12, then 6.
                float targetRewind = Mathf.Abs(_gc.GameModeData.LauncherRewindAngle);
                _rewindSFX.Play(1);
                while (_canLaunch && targetRewind > 0)
                {
                    float delta = Mathf.Abs(_gc.GameModeData.LauncherRewindSpeed) * Time.deltaTime;
                    targetRewind -= delta;
                    if (targetRewind < 0)
                    {
                        delta += targetRewind;
                        targetRewind = 0;
                    }

                    RotateStart(-delta);

                    yield return null;
                }
            }
            else
            {
                sources.RemoveAt(0);
            }
        }

        _rewindTrail.enabled = false;
    }

    /// <summary>
    /// Waits until no ball in the list is animating, checking again every frame. It always waits at
    /// least one frame, and it gives up as soon as _canLaunch is cleared.
    /// </summary>
    private IEnumerator WaitForBallsMoveCR(List<Ball> balls)
    {
        bool animating = true;
        while (_canLaunch && animating)
        {
            animating = false;
            for (int i = 0; i < balls.Count && !animating; i++)
            {
                animating = balls[i].Animating;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Frees a ball still waiting at the start point and puts the start point and aim marker back
    /// in their initial pose.
    /// </summary>
    public void Cleanup()
    {
        if (_current != null)
        {
            _current.Free();
            _current = null;
        }

        _start.position = _startInitPos;
        _start.rotation = Quaternion.identity;
        _aiming.rotation = Quaternion.identity;
    }
}
