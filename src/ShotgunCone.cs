/*
 * Tracks the zombies whose colliders are inside this trigger, adding them on enter and removing
 * them on exit. Shotgun reads the list to damage every zombie in it at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShotgunCone : MonoBehaviour
{
    private List<Zombie> _zombiesInCone = new List<Zombie>();

    public IReadOnlyList<Zombie> ZombiesInCone => _zombiesInCone;

    private void OnTriggerEnter2D(Collider2D other)
    {
        var zombie = other.gameObject.GetComponent<Zombie>();
        
        if(zombie != null)
        {
            // A zombie with two colliders is added twice, and each exit removes one entry.
            _zombiesInCone.Add(zombie);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        var zombie = other.gameObject.GetComponent<Zombie>();

        if (zombie != null)
        {
            _zombiesInCone.Remove(zombie);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
