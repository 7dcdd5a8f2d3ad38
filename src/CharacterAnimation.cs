/*
 * Picks and plays one animator state per frame for a 2D character from its physics body and two
 * flags. FixedUpdate samples horizontal velocity for facing and box-casts downward for ground
 * contact. Update flips the sprite, asks ComputeAnimationState for a state and calls Animator.Play
 * only when that state changes. Hit and Die start coroutines that set flags overriding movement
 * states for the length of the matching clip. Clips and animator states are found by the name
 * prefix, underscore, state name, so with prefix P the Run state plays "P_Run".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CharacterAnimation : MonoBehaviour
{
    /// <summary>
    /// Member names are used verbatim as suffixes of clip and animator state names, so renaming one
    /// breaks the name lookup.
    /// </summary>
    private enum AnimationState
    {
        Idle,
        Run,
        Jump,
        Fall,
        Hit,
        Die
    }

    [SerializeField]
    private LayerMask platformLayerMask;

    private Rigidbody2D _rigidbody;
    private SpriteRenderer _spriteRenderer;
    private BoxCollider2D _boxCollider2d;
    private Animator _animator;

    [SerializeField]
    private string _prefix;
    /// <summary>
    /// True while a hit clip plays; it forces the Hit state and makes further Hit calls return
    /// early.
    /// </summary>
    private bool _isBeingHit;
    /// <summary>
    /// Set by DieRoutine and not cleared here, so the Die state keeps top priority and later Die
    /// calls return early.
    /// </summary>
    private bool _isDead;
    /// <summary>
    /// Defaults to Idle, so if the first computed state is Idle, Play is not called and the
    /// animator keeps its own default state.
    /// </summary>
    private AnimationState _currentState;
    private bool _facingLeft;
    /// <summary>
    /// Written in FixedUpdate and read in Update, so it can lag behind by one physics step.
    /// </summary>
    private bool _onGround;

    // Start is called before the first frame update
    void Start()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _boxCollider2d = GetComponent<BoxCollider2D>();
        _animator = GetComponent<Animator>();
    }

    IEnumerator HitRoutine()
    {
        _isBeingHit = true;

        var name = _prefix + "_" + Enum.GetName(typeof(AnimationState), AnimationState.Hit);

        // Searches every clip of the controller for the first exact name match; the clip's length
        // sets how long the hit flag stays on.
        AnimationClip? clip = _animator.runtimeAnimatorController.animationClips.FirstOrDefault(x => x.name == name);

        if (clip is null)
        {
            throw new InvalidOperationException("clip is null");
        }

        // WaitForSeconds uses scaled time, so a changed time scale stretches or shortens the hit.
        yield return new WaitForSeconds(clip.length);

        _isBeingHit = false;
    }

    IEnumerator DieRoutine()
    {
        _isDead = true;

        var name = _prefix + "_" + Enum.GetName(typeof(AnimationState), AnimationState.Die);
        AnimationClip? clip = _animator.runtimeAnimatorController.animationClips.FirstOrDefault(x => x.name == name);

        if (clip is null)
        {
            throw new InvalidOperationException("clip is null");
        }

        yield return new WaitForSeconds(clip.length);
    }

    /// <summary>
    /// One hit coroutine at a time: a second hit during the clip neither restarts nor extends the
    /// timer.
    /// </summary>
    public void Hit()
    {
        if (_isBeingHit)
        {
            return;
        }

        StartCoroutine(HitRoutine());
    }

    public void Die()
    {
        if (_isDead)
        {
            return;
        }

        StartCoroutine(DieRoutine());
    }

    // Update is called once per frame
    void Update()
    {
        _spriteRenderer.flipX = _facingLeft;

        // Null means airborne with vertical speed inside the dead zone; the current animation then
        // keeps playing.
        AnimationState? animationState = ComputeAnimationState();

        if (animationState is not null)
        {
            if (animationState != _currentState)
            {
                _currentState = animationState.Value;
                _animator.Play($"{_prefix}_{Enum.GetName(typeof(AnimationState), animationState)}");
            }
        }
    }

    /// <summary>
    /// Priority runs Die, Hit, airborne, then grounded. In the air, vertical speed 0.5 gives Jump,
    /// -0.5 gives Fall and 0.05 gives null; on the ground, horizontal speed 0.2 gives Run and 0.05
    /// gives Idle.
    /// </summary>
    private AnimationState? ComputeAnimationState()
    {
        if (_isDead)
        {
            return AnimationState.Die;
        }

        if (_isBeingHit)
        {
            return AnimationState.Hit;
        }

        if (!_onGround)
        {
            if (_rigidbody.velocity.y > 0.1f)
            {
                return AnimationState.Jump;
            }

            if (_rigidbody.velocity.y < -0.1f)
            {
                return AnimationState.Fall;
            }

            return null;
        }

        return Mathf.Abs(_rigidbody.velocity.x) > 0.1f ? AnimationState.Run : AnimationState.Idle;
    }

    void FixedUpdate()
    {
        // Speeds within the 0.1 dead zone leave the last facing unchanged, so a stopped character
        // keeps looking the same way.
        if (_rigidbody.velocity.x < -0.1f)
        {
            _facingLeft = true;
        }
        else if (_rigidbody.velocity.x > 0.1f)
        {
            _facingLeft = false;
        }

        // Casts the collider's own box 0.1 units downward against the platform mask; any hit
        // counts as standing on ground.
        RaycastHit2D raycastHit = Physics2D.BoxCast(_boxCollider2d.bounds.center, _boxCollider2d.bounds.size, 0, Vector2.down, 0.1f, platformLayerMask);
        _onGround = raycastHit.collider != null;
    }
}
