using UnityEngine;

/// <summary>
/// Shrinks the filled bar by moving its right edge in 200 units per missing fraction of health.
/// </summary>
public class HealthBar : MonoBehaviour
{
    [SerializeField]
    private RectTransform _filled;

    public float Fullness;

    // Start is called before the first frame update
    void Start()
    {
        _filled.offsetMax = new Vector2(Fullness * -200, _filled.offsetMax.y);
    }

    // Update is called once per frame
    void Update()
    {
        // Fullness is expected in 0 to 1; at 0.75 the offset is -50.
        _filled.offsetMax = new Vector2((1 - Fullness) * -200, _filled.offsetMax.y);
    }
}
