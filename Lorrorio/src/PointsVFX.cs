/*
 * Floating score popup taken from the shared game pool. Create fetches an instance. Setup places
 * it in front of the given position by the z offset, writes "+points" into each text mesh and
 * starts SpawnCR. SpawnCR plays the spawn clip and returns the object to the pool once the
 * animation stops, so each popup cleans itself up.
 */
using Lorrorio.Core;
using UnityEngine;

//http://docs.unity3d.com/ScriptReference/RequireComponent.html
[RequireComponent(typeof(Animation))] //is dependent on having a Animation component on the same GameObject
public class PointsVFX : MonoBehaviour
{
    [SerializeField] private TextMesh[] _texts;
    /// <summary>
    /// Added to the world z so the popup draws in front of the slot it marks.
    /// </summary>
    [SerializeField] private float _zOffset = -2;

    private Animation _animation;

    private const string _spawnAnimName = "Anim_PointsVFX_Spawn";

    private void Awake()
    {
        _animation = GetComponent<Animation>();
    }

    public static PointsVFX Create(PointsVFX prefab, int points, Vector3 worldPos)
    {
        GameObject go = SingletonBehaviour<GamePool>.Instance.Get(prefab.gameObject, 4);
        return go.GetComponent<PointsVFX>()
            .Setup(points, worldPos);
    }

    private PointsVFX Setup(int points, Vector3 worldPos)
    {
        transform.position = new Vector3(worldPos.x,worldPos.y,  worldPos.z + _zOffset);

        string text = string.Format("+{0}", points);

        for (int i = 0; i < _texts.Length; i++)
        {
            _texts[i].text = text;
        }

        StartCoroutine(SpawnCR());

        return this;
    }

    private System.Collections.IEnumerator SpawnCR()
    {
        // Sampling frame 0 first resets a reused pooled object to the clip's starting pose before
        // it plays.
        _animation.GetClip(_spawnAnimName).SampleAnimation(gameObject, 0);
        _animation.Play(_spawnAnimName);

        while (_animation.isPlaying)
        {
            yield return null;
        }

        SingletonBehaviour<GamePool>.Instance.Free(gameObject);
    }
}
