/*
 * Walks toward the player along x every frame, damages the player on collision contact, and takes
 * hits that play the hit or die animation through CharacterAnimation. The player is looked up once
 * in Start.
 */
using UnityEngine;

public class Zombie : MonoBehaviour
{
    [SerializeField]
    private float _runSpeed;

    [SerializeField]
    private int _zombieDamage;

    [SerializeField]
    private int _maxHealth;

    private int _health;
    private PlayerController _player;
    private Rigidbody2D _rigidbody;
    private CharacterAnimation _characterAnimation;

    // Start is called before the first frame update
    void Start()
    {
        _player = FindObjectOfType<PlayerController>();
        _rigidbody = GetComponent<Rigidbody2D>();
        _health = _maxHealth;
        _characterAnimation = GetComponent<CharacterAnimation>();
    }

    // Update is called once per frame
    void Update()
    {
        // Mathf.Sign returns 1 for zero, so a zombie exactly level with the player in x moves
        // right.
        float dx = Mathf.Sign(_player.transform.position.x - transform.position.x);

        _rigidbody.velocity = new Vector2(dx * _runSpeed, _rigidbody.velocity.y);
    }

    public void Hit(int damage)
    {
        _health -= damage;

        // Health at or below zero plays Die; later hits call Die again, which returns early.
        if (_health <= 0)
        {
            _characterAnimation.Die();
            return;
        }
        
        _characterAnimation.Hit();
    }

    public void Destroy()
    {
        Destroy(gameObject);
        gameObject.SetActive(false);
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if(col.collider.gameObject == _player.gameObject)
        {
            // Damage is dealt only on first contact; staying in contact does no further damage.
            _player.Hit(_zombieDamage);
        }
    }
}
