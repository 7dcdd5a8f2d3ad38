using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Mirrors the public Count and Selected fields into the UI each frame.
/// </summary>
public class InventorySlot : MonoBehaviour
{
    [SerializeField]
    private Image _selected;

    [SerializeField]
    private TMP_Text _countDisplay;

    public int Count;

    public bool Selected;

    // No count is negative, so Start writes the text of any count, 0 included.
    private int _count = -1;

    // Start is called before the first frame update
    void Start()
    {
        _selected.gameObject.SetActive(Selected);

        // The text is only rewritten when Count changes, so the TMP text is not regenerated every
        // frame.
        if (Count != _count)
        {
            _count = Count;
            _countDisplay.text = Count.ToString();
        }
    }

    // Update is called once per frame
    void Update()
    {
        _selected.gameObject.SetActive(Selected);

        if (Count != _count)
        {
            _count = Count;
            _countDisplay.text = Count.ToString();
        }
    }
}
