/*
 * Holds the board's slots and runs the board-wide steps on them. Setup pairs slot i with the i-th
 * configured ball data and creates a hidden ball for it. Fill then reveals and spawns those balls
 * one at a time, and ConsumeBorderBalls takes balls off the outer rings. Both coroutines keep
 * Animating true for their whole run, and Launcher and ProgressMonitor poll that flag to hold back
 * launching and the multiplier countdown. FindFreeSlot picks where a launched ball lands,
 * FillGridBallDataIdx snapshots the board as ball-data indices, and Cleanup frees every slot's
 * ball.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using UnityEngine;

public class Grid : MonoBehaviour
{
    [SerializeField] private Slot[] _slots;
    [SerializeField] private float _gridSlotSpawnDelay;
    [SerializeField] private float _gridSlotConsumeDelay;
	[SerializeField] protected Animator _animator;
	private GameConfig _gc;

    public Slot[] Slots
    {
        get { return _slots; }
    }

	public Animator Animator
	{
		get { return _animator; }
	}

    /// <summary>
    /// True only while FillCR or ConsumeBorderBallsCR is running. Cleanup also clears it so a
    /// stopped run does not leave the board looking busy.
    /// </summary>
    public bool Animating { get; private set; }

    public void Setup(GameConfig gc, Ball ballPrefab)
    {
        _gc = gc;

       
        // Stops at the shorter of the two lists. With 20 slots and 12 entries, only slots 0 to 11
        // get balls, and a null entry leaves its slot empty.
        for (int i = 0; i < Slots.Length && i < gc.GridBallData.Count; i++)
        {
            BallData bd = gc.GridBallData[i];
            if (bd != null)
                {
                    Ball ball = Ball.Create(ballPrefab, bd);
                    // Balls stay inactive until Fill activates them, so a freshly set-up board
                    // shows nothing.
                    ball.gameObject.SetActive(false);
                    Slots[i].Assign(ball);
                }
        }
    }

    public void Fill()
    {
        StartCoroutine(FillCR());
    }

    private IEnumerator FillCR()
    {
        Animating = true;

        for (int i = 0; i < Slots.Length; i++)
        {
            Slot s = _slots[i];
            if (s.Ball != null)
            {
                s.Ball.gameObject.SetActive(true);

                s.SpawnBall();
                // The delay runs only after an occupied slot, so empty slots add no wait between
                // spawns.
                yield return new WaitForSeconds(_gridSlotSpawnDelay);
            }
        }

        Animating = false;
    }

    public void FillGridBallDataIdx(List<int> data)
    {
        // The list is reused as an output buffer, so it ends with exactly one entry per slot in
        // slot order, and -1 marks an empty slot.
        data.Clear();

		for (int i = 0; i < _slots.Length; i++)
		{
			Slot s = _slots[i];
            data.Add(s.Ball != null ? _gc.GameModeData.GetBallDataIdx(s.Ball.Data) : -1);
        }
    }

    public bool IsBorderFull()
    {
        bool result = true;

        // Stops at the first empty border slot, since one gap already makes the result false.
        for (int i = 0; i < _slots.Length && result; i++)
        {
            Slot s = _slots[i];

            if (s.IsBorder(0))
            {
                result = result && s.Ball != null;
            }
        }

        return result;
    }

    public Slot GetSlotByIdx(int idx)
    {
        if (0 <= idx && idx < _slots.Length)
        {
            return _slots[idx];
        }

        return null;
    }

    /// <summary>
    /// Finds the slot nearest to the launch point. It accepts that slot only if it is empty and has
    /// no high neighbors. From there it keeps stepping to the closest empty low neighbor until none
    /// is left, so the ball sinks as deep as the board allows. It returns null when the nearest
    /// slot is taken or is not on the outer ring.
    /// </summary>
    public Slot FindFreeSlot(Vector3 start)
    {
        Slot result = null;
        float minSqrDistance = float.MaxValue;

        for (int i = 0; i < _slots.Length; i++)
        {
            Slot s = _slots[i];

            float distance = (s.Pos - start).sqrMagnitude;

            if (distance < minSqrDistance)
            {
                minSqrDistance = distance;
                result = s;
            }
        }

        result = result.Ball == null && result.IsBorder(0) ? result : null;

        Slot low = result;
        while (low != null)
        {
            // Each step moves result one level lower, so the loop ends once a slot has no empty
            // low neighbor.
            low = result.GetLowClosestEmptyNeighbor(start);
            if (low != null)
            {
                result = low;
            }
        }

        return result;
    }

    public void ConsumeBorderBalls()
    {
        StartCoroutine(ConsumeBorderBallsCR());
    }

    private IEnumerator ConsumeBorderBallsCR()
    {
        Animating = true;

        List<Ball> balls = new List<Ball>();
        for (int i = 0; i < _slots.Length && Animating; i++)
        {
            Slot s = _slots[i];

            // A KeepPlayingBorderConsume of zero or less consumes nothing.
            if (s.Ball != null &&_gc.GameModeData.KeepPlayingBorderConsume > 0)
            {
                // IsBorder(n) accepts slots with at most n high neighbors. So a setting of 2
                // clears slots with zero or one high neighbor.
                if (s.IsBorder(_gc.GameModeData.KeepPlayingBorderConsume-1))
                {
                    balls.Add(s.Ball);
                    s.Ball.Consume();
                    // The slot is emptied at once, but each ball is freed only after its consume
                    // animation ends in the loop below.
                    s.Assign(null);

                    yield return new WaitForSeconds(_gridSlotConsumeDelay);
                }
            }
        }

        for (int i = 0; i < balls.Count; i++)
        {
            Ball b = balls[i];
            while (b != null && b.Animating)
            {
                yield return null;
            }

            b.Free();
        }

        Animating = false;
    }

    public void Cleanup()
    {
        Animating = false;

        for (int i = 0; i < _slots.Length; i++)
        {
            _slots[i].Cleanup();
        }
    }
}
