/*
 * Drives the player from input: horizontal running, a ground jump plus one air jump, and opening
 * any openable chest with Up or W. It also tracks health, passes its fraction to the health bar
 * and triggers hit or die animations through CharacterAnimation. The ground test is the same
 * downward box cast that CharacterAnimation uses.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private Rigidbody2D _rigidbody;

    [SerializeField]
    private float _jumpForce;

    [SerializeField]
    private float _runSpeed;

    [SerializeField]
    private LayerMask platformLayerMask;

    [SerializeField]
    private int _maxHealth;

    private int _health;

    [SerializeField]
    private HealthBar _healthBar;

    private BoxCollider2D _boxCollider2d;
    private CharacterAnimation _characterAnimation;
    private int _extraJumps;

    void Start()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        _boxCollider2d = GetComponent<BoxCollider2D>();
        _characterAnimation = GetComponent<CharacterAnimation>();
        _health = _maxHealth;
    }

    void Update()
    {
        if (OnGround())
        {
            // Refilled on every grounded frame, so each stretch in the air allows exactly one
            // extra jump.
            _extraJumps = 1;
        }

        if(Input.GetButtonDown("Jump"))
        {
            // A jump from the ground does not use up the extra jump.
            if (OnGround())
            {
                Jump();
            }
            else if (_extraJumps > 0)
            {
                _extraJumps--;
                Jump();
            }
            
        }

        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            // Searches the whole scene on each press, and every chest with the player in range
            // that is still unopened opens.
            Chest[] chests = FindObjectsOfType<Chest>();

            foreach (var chest in chests)
            {
                if (chest.AbleToOpen)
                {
                    chest.Open();
                }
            }
        }

        float dx = Input.GetAxisRaw("Horizontal");

        // Replaces the x velocity each frame and keeps y, so there is no horizontal momentum; a
        // raw axis of -1, 0 or 1 times the run speed.
        _rigidbody.velocity = new Vector2(dx * _runSpeed, _rigidbody.velocity.y);
    }

    public void Destroy()
    {
        Destroy(gameObject);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Subtracts the damage from health, shows the remaining fraction on the health bar, and plays
    /// the die animation at zero health or the hit animation otherwise.
    /// </summary>
    public void Hit(int damage)
    {
        _health -= damage;
        // The float cast avoids integer division: 7 of 10 health gives 0.7 instead of 0. Health
        // can drop below 0, giving a negative fraction.
        _healthBar.Fullness = (float)_health / _maxHealth;

        if (_health <= 0)
        {
            _characterAnimation.Die();
            return;
        }

        _characterAnimation.Hit();
    }

    bool OnGround()
    {
        RaycastHit2D raycastHit = Physics2D.BoxCast(_boxCollider2d.bounds.center, _boxCollider2d.bounds.size, 0, Vector2.down, 0.1f, platformLayerMask);
        return raycastHit.collider != null;
    }

    public void Jump()
    {
        // Adds upward force on top of the current velocity, so a jump while falling rises less
        // than one from rest.
        _rigidbody.AddForce(new Vector2(0, _jumpForce));
    } 
}
