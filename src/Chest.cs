/*
 * Shows an arrow while the player is inside the chest's trigger and the chest is unopened, and on
 * Open swaps to the open sprite, picks a random loot option and shows its sprite for two seconds.
 * Trigger callbacks keep _playerInRange current, and PlayerController checks AbleToOpen before
 * calling Open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Chest : MonoBehaviour
{
    /// <summary>
    /// Serializable so loot entries can be filled in as a list in the inspector.
    /// </summary>
    [System.Serializable]
    public class LootOption
    {
        public string Name;
        public Sprite Sprite;
    }

    [SerializeField]
    private SpriteRenderer _spriteRenderer;

    [SerializeField]
    private Sprite _openSprite;

    [SerializeField]
    private SpriteRenderer _arrowRenderer;

    [SerializeField]
    private SpriteRenderer _lootRenderer;

    [SerializeField]
    private List<LootOption> _lootOptions;

    private bool _playerInRange;
    private bool _opened;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only colliders whose object carries a PlayerController change the range flag.
        PlayerController? player = other.gameObject.GetComponent<PlayerController>();

        if (player != null)
        {
            _playerInRange = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        PlayerController? player = other.gameObject.GetComponent<PlayerController>();

        if (player != null)
        {
            _playerInRange = false;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        _arrowRenderer.gameObject.SetActive(_playerInRange && !_opened);
    }

    // Update is called once per frame
    void Update()
    {
        _arrowRenderer.gameObject.SetActive(_playerInRange && !_opened);
    }

    /// <summary>
    /// Same condition that shows the arrow, so the arrow marks exactly when Open is allowed.
    /// </summary>
    public bool AbleToOpen => _playerInRange && !_opened;

    private IEnumerator ShowLootRoutine(LootOption lootOption)
    {
        _lootRenderer.sprite = lootOption.Sprite;
        yield return new WaitForSeconds(2f);
        _lootRenderer.sprite = null;
    }

    public LootOption Open()
    {
        _spriteRenderer.sprite = _openSprite;
        // Setting this before returning makes AbleToOpen false, so the arrow hides on the next
        // Update.
        _opened = true;

        // The int overload of Random.Range excludes the upper bound, giving indexes 0 to Count-1;
        // with an empty list, index 0 throws.
        LootOption lootOption = _lootOptions[UnityEngine.Random.Range(0, _lootOptions.Count)];

        StartCoroutine(ShowLootRoutine(lootOption));

        return lootOption;
    }
}
