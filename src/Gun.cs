/*
 * Works with GunAim on the same object: it flips the sprite when the aim points left, and on Fire1
 * damages the first enemy-layer collider along the aim ray.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
    private GunAim _gunAim;

    [SerializeField]
    private SpriteRenderer _gunSprite;

    [SerializeField]
    private int _damage;

    private void Start()
    {
        _gunAim = GetComponent<GunAim>();
    }

    private void Update()
    {
        _gunSprite.flipY = _gunAim.OnLeft;

        if (Input.GetButtonDown("Fire1"))
        {
            Shoot();
        }

    }

    public void Shoot()
    {
        RaycastHit2D raycast = _gunAim.RayCast();

        // A RaycastHit2D with a null collider means the ray hit nothing.
        if (raycast.collider != null)
        {
            raycast.collider.gameObject.GetComponent<Zombie>().Hit(_damage);
        }
    }
}
