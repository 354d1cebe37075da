/*
 * Drives the look of one pooled puzzle ball. Create takes an instance from GamePool, and Setup
 * applies the colors, caption, overlay and launcher effects from its BallData. Switch and Merge
 * play an in clip, reapply Setup with the new data, then play an out clip. MoveToLocalZero eases
 * the ball to its parent's origin, and Consume waits for any running sequence before playing its
 * clip. The coroutines share the Animating flag, and each sequence ends by sampling the reset clip
 * so the next one starts from the same pose.
 */
using UnityEngine;
using System.Collections;
using Lorrorio.Core;

[RequireComponent(typeof(Animation))]
public class Ball : MonoBehaviour
{
    // serialized --------
    [SerializeField] SpriteRenderer _coloredRenderer;
    [SerializeField] TextMesh _captionText;

    [SerializeField] SpriteRenderer _overlayRenderer;
    [SerializeField] ParticleSystem _overlayVFX;

    [SerializeField] TrailRenderer _launcherTrail;
    [SerializeField] ParticleSystem _launcherVFX;

    [SerializeField] AutoVFX[] _mergeVFXs;

    // privates ----------
    Animation _animation;

    /// <summary>
    /// Clip names looked up on the Animation component; each one must exist there for Play and
    /// GetClip to find it.
    /// </summary>
    const string _resetAnimName = "Anim_Ball_Reset";
    const string _launchInAnimName = "Anim_Ball_Launch_In";
    const string _launchOutAnimName = "Anim_Ball_Launch_Out";
    const string _spawnAnimName = "Anim_Ball_Spawn";
    const string _mergeInAnimName = "Anim_Ball_Merge_In";
    const string _mergeOutAnimName = "Anim_Ball_Merge_Out";
    const string _switchInAnimName = "Anim_Ball_Switch_In";
    const string _switchOutAnimName = "Anim_Ball_Switch_Out";
    const string _consumeAnimName = "Anim_Ball_Consume";


    // properties ------------------------
    public BallData Data { get; private set; }
    public bool Animating { get; private set; }

    void Awake()
    {
        _animation = GetComponent<Animation>();
    }


    public static Ball Create( Ball prefab, BallData data )
    {
        // The pooled instance may be a reused ball, so Setup overwrites every visual field rather
        // than relying on prefab defaults.
        GameObject inst = GamePool.Instance.Get( prefab.gameObject, ( int )GamePool.Categories.Puzzle );
        Ball b = inst.GetComponent<Ball>();
        return b.Setup( data );
    }

    Ball Setup( BallData data )
    {
        Data = data;
        Animating = false;

        _coloredRenderer.color = Data.Color;
        _captionText.text = data.Caption;
        _captionText.color = data.FontColor;
        _captionText.characterSize = data.CharacterSize;

        // The overlay sprite and its particles are shown or hidden together; their colors are
        // still assigned while hidden.
        _overlayRenderer.gameObject.SetActive( data.UseOverlay );
        _overlayRenderer.color = data.OverlayColor;
        _overlayVFX.gameObject.SetActive( data.UseOverlay );
        // MainModule is a struct view onto the particle system, so assigning through this local
        // copy still updates the system.
        ParticleSystem.MainModule pmain = _overlayVFX.main;
        pmain.startColor = new ParticleSystem.MinMaxGradient( data.OverlayVFXGradient );

        _launcherTrail.colorGradient = data.LauncherTrailGradient;
        pmain = _launcherVFX.main;
        pmain.startColor = new ParticleSystem.MinMaxGradient( data.LauncherVFXGradient );

        ResetAnimation();

        return this;
    }


    void SetLauncherTrailAndVFXEnabled( bool enabled )
    {
        // Clear drops trail points left from the previous position, so re-enabling the trail does
        // not draw a streak.
        _launcherTrail.Clear();
        _launcherTrail.enabled = enabled;
        if ( enabled )
            _launcherVFX.Play();
        else
            _launcherVFX.Stop();
    }

    void OnEnable()
    {
        GameEvents.OnGameOver += OnGameOver;
    }

    void OnDisable()
    {
        GameEvents.OnGameOver -= OnGameOver;
    }

    void OnGameOver( GameResults gr )
    {
        SetLauncherTrailAndVFXEnabled( false );
    }

    void ResetAnimation()
    {
        _animation.Stop();
        // Stop alone leaves the last sampled values in place; sampling the reset clip at time 0
        // snaps the ball back to its base pose.
        _animation.GetClip( _resetAnimName ).SampleAnimation( gameObject, 0f );
    }

    public bool IsMatch( Ball other )
    {
        // Balls match on equal Points only; color and caption play no part.
        return other != null && other.Data.Points == Data.Points;
    }

    public void Spawn( bool onLauncher )
    {
        SetLauncherTrailAndVFXEnabled( onLauncher );
        _animation.Play( _spawnAnimName );
    }

    public void Switch( BallData newData )
    {
        StartCoroutine( InSetupOutAnimCR( newData, _switchInAnimName, _switchOutAnimName ) );
    }

    IEnumerator InSetupOutAnimCR( BallData newData, string inKey, string outKey, AutoVFX vfx = null, Gradient vfxColor = null )
    {
        Animating = true;

        _animation.Play( inKey );
        while ( _animation.isPlaying )
            yield return null;

        Setup( newData );
        // Setup sets Animating to false, so it is set back to true to keep the sequence marked
        // busy until the out clip ends.
        Animating = true;

        // The effect is placed at the ball, and every child particle system gets the new data's
        // merge gradient.
        if ( vfx != null )
        {
            GameObject inst = GamePool.Instance.Get( vfx.gameObject, ( int )GamePool.Categories.Puzzle );
            inst.transform.position = transform.position;
            ParticleSystem[] pss = inst.GetComponentsInChildren<ParticleSystem>();
            for ( int i = 0; i < pss.Length; ++i )
            {
                ParticleSystem.MainModule pmain = pss[i].main;
                pmain.startColor = new ParticleSystem.MinMaxGradient( vfxColor );
            }
        }

        _animation.Play( outKey );
        while ( _animation.isPlaying )
            yield return null;

        ResetAnimation();

        Animating = false;
    }


    public void Free()
    {
        GamePool.Instance.Free( gameObject );
    }

    public void Merge( BallData newData, int combo )
    {
        // combo picks the merge effect, clamped to the array: with three effects, combo 1 gives
        // index 0, combo 5 gives index 2, and combo 0 or below also gives 0. An empty array means
        // no effect.
        StartCoroutine( InSetupOutAnimCR( newData, _mergeInAnimName, _mergeOutAnimName, _mergeVFXs.Length > 0 ? _mergeVFXs[Mathf.Clamp( combo - 1, 0, _mergeVFXs.Length - 1 )] : null, newData.MergeVFXGradient ) );
    }

    public void MoveToLocalZero( float speed, bool playAnimations )
    {
        SetLauncherTrailAndVFXEnabled( false );
        ResetAnimation();
        StartCoroutine( MoveToLocalZeroCR( speed, playAnimations ) );
    }

    IEnumerator MoveToLocalZeroCR( float speed, bool playAnimations )
    {
        Animating = true;

        if ( playAnimations )
        {
            _animation.Play( _launchInAnimName );
            while ( _animation.isPlaying )
                yield return null;
        }

        Vector3 from = transform.localPosition;
        Vector3 to = Vector3.zero;

        // Travel time is distance over speed; speed is taken as absolute and floored at 0.001 so
        // zero cannot divide. For example, distance 2 at speed 4 takes 0.5 seconds.
        Duration duration = new Duration( ( to - from ).magnitude / Mathf.Max( 0.001f, Mathf.Abs( speed ) ), false );

        while ( !duration.IsDone() )
        {
            float p = duration.GetProgress01();
            // Hermite eases x and y by progress p, while z is set straight to the target.
            float x = Mathfx.Hermite( from.x, to.x, p );
            float y = Mathfx.Hermite( from.y, to.y, p );
            transform.localPosition = new Vector3( x, y, to.z );
            yield return null;
        }

        // The loop can exit short of progress 1, so the final position is set exactly.
        transform.localPosition = to;

        if ( playAnimations )
        {
            _animation.Play( _launchOutAnimName );
            while ( _animation.isPlaying )
                yield return null;
        }

        ResetAnimation();

        Animating = false;
    }

    public void Consume()
    {
        StartCoroutine( ConsumeCR() );
    }

    IEnumerator ConsumeCR()
    {
        // Waits for any Switch, Merge or move sequence to finish so the consume clip does not cut
        // it off.
        while ( Animating )
            yield return null;

        Animating = true;
        _animation.Play( _consumeAnimName );
        while ( _animation.isPlaying )
            yield return null;
        Animating = false;
    }
}
