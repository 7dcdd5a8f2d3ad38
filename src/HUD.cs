/*
 * Keeps one inventory slot selected, moving forward with Tab and backward with Shift+Tab with
 * wraparound, and pushes the choice into every slot's Selected flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class HUD : MonoBehaviour
{
    [SerializeField]
    private List<InventorySlot> _slots;

    private int _selected = 0;

    private void UpdateSelected()
    {
        for (int i = 0; i < _slots.Count; ++i) 
        {
            _slots[i].Selected = i == _selected;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        UpdateSelected();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                // Wraps by hand because a negative index under C# % would stay negative.
                _selected--;

                if(_selected < 0)
                {
                    _selected = _slots.Count - 1;
                }
            }
            else
            {
                // With 3 slots, index 2 wraps to 0; an empty list makes this modulo throw.
                _selected = (_selected + 1) % _slots.Count;
            }

            UpdateSelected();
        }
    }
}
