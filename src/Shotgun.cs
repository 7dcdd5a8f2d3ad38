using UnityEngine;

/// <summary>
/// Damages every zombie currently inside the cone on Fire1.
/// </summary>
public class Shotgun : MonoBehaviour
{
    [SerializeField]
    int _damage;

    [SerializeField]
    private ShotgunCone _shotgunCone;

    public void Shoot()
    {
        foreach (var zombie in _shotgunCone.ZombiesInCone)
        {
            zombie.Hit(_damage);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetButtonDown("Fire1"))
        {
            Shoot();
        }
    }
}
