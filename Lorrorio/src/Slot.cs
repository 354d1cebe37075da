/*
 * One board cell and its links to neighbors, set in the inspector in three groups: higher, equal
 * and lower. FillMatches flood-fills across all the groups to find connected matching balls. The
 * high neighbors decide how far out a slot sits and supply balls when a gap cascades. The low
 * neighbors give a launched ball a deeper empty slot to sink into. The slot only records which
 * ball it holds, and Cleanup frees that ball.
 */
using System.Collections.Generic;
using UnityEngine;

public class Slot : MonoBehaviour
{
    [SerializeField] private Slot[] _highNeighbors;
    [SerializeField] private Slot[] _equalNeighbors;
    [SerializeField] private Slot[] _lowNeighbors;

    private List<Slot> _neighbors;

    public Vector3 Pos
    {
        get { return transform.position; }
    }

    public Ball Ball { get; private set; }

    /// <summary>
    /// The combined list is built once, so all three neighbor groups take part in match searches.
    /// </summary>
    private void Awake()
    {
        _neighbors = new List<Slot>();
        _neighbors.AddRange(_highNeighbors);
        _neighbors.AddRange(_equalNeighbors);
        _neighbors.AddRange(_lowNeighbors);
    }

    public void Assign(Ball ball)
    {
        Ball = ball;
    }

    public bool IsBorder(int level)
    {
        // Level n accepts slots with at most n high neighbors, so level 0 means the outermost ring
        // with no high neighbors.
        return _highNeighbors == null || _highNeighbors.Length <= level;
    }

    public void FillMatches(List<Slot> matches, Ball ball)
    {
        // Every slot is compared against the same ball that started the search. A slot is added
        // before recursing, so each matching slot is visited only once, and an empty slot ends its
        // branch.
        if (Ball != null && Ball.IsMatch(ball))
        {
            matches.Add(this);

            for (int i = 0; i < _neighbors.Count; i++)
            {
                Slot neighbor = _neighbors[i];
                if (!matches.Contains(neighbor))
                {
                    neighbor.FillMatches(matches, ball);
                }
            }
        }
    }

    /// <summary>
    /// Returns the empty low neighbor nearest to the given point, or null when every low neighbor
    /// is occupied.
    /// </summary>
    public Slot GetLowClosestEmptyNeighbor(Vector3 start)
    {
        Slot result = null;
        float minSqrDistance = float.MaxValue;

        for (int i = 0; i < _lowNeighbors.Length; i++)
        {
            Slot s = _lowNeighbors[i];
            if (s.Ball == null)
            {
                float distance = (s.Pos - start).sqrMagnitude;

                if (distance < minSqrDistance)
                {
                    minSqrDistance = distance;
                    result = s;
                }
            }
        }

        return result;
    }

    public Slot GetHighCascadingNeighbor()
    {
        Slot result = null;

        for (int i = 0; i < _highNeighbors.Length; i++)
        {
            Slot h = _highNeighbors[i];
            if (h.Ball == null)
            {
                continue;
            }

            // Picks the occupied high neighbor whose ball is worth the most points. On a tie the
            // earlier neighbor wins, and the result is null when all high neighbors are empty.
            if (result == null || result.Ball.Data.Points < h.Ball.Data.Points)
            {
                result = h;
            }
        }

        return result;
    }

    public void SpawnBall()
    {
        if (Ball != null)
        {
			Ball.transform.SetParent(transform, false);
			Ball.transform.localPosition = Vector3.zero;
			Ball.Spawn(false);
        }
    }

    public void Cleanup()
    {
        if (Ball != null)
        {
            Ball.Free();
            Ball = null;
        }
    }
}
