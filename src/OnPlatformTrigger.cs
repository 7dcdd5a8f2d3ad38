/*
 * Fires an event when an object with a PlayerController enters the trigger, and tracks whether it
 * is still inside. Platform uses both: the event for landing, the flag for night starting while
 * the player stands there.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnPlatformTrigger : MonoBehaviour
{
    UnityEvent _onPlayerLandOn = new UnityEvent();

    public UnityEvent OnPlayerLandOn => _onPlayerLandOn;

    public bool PlayerOnPlatform { get; private set; }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Unity objects convert to false when null, so this tests whether a PlayerController is
        // present.
        if (other.gameObject.GetComponent<PlayerController>())
        {
            _onPlayerLandOn.Invoke();
            // The event fires before the flag is set, so listeners reading PlayerOnPlatform during
            // it see the previous value.
            PlayerOnPlatform = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<PlayerController>())
        {
            PlayerOnPlatform = false;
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
