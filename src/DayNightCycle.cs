/*
 * Alternates day and night sections of configured lengths, moving the sun or moon along an arc and
 * tinting the background tilemap. _progress counts seconds within the current section and is
 * divided by that section's duration and clamped to 0..1. Reaching exactly 1 switches the section,
 * resets the count and fires the matching event. The day event is also fired once at Start, since
 * the cycle begins in day. Platforms and spawners subscribe to these events in their own Start.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Tilemaps;

public class DayNightCycle : MonoBehaviour
{
    private enum SectionType
    {
        day,
        night
    }

    [SerializeField]
    private float _dayDuration;

    [SerializeField]
    private float _nightDuration;

    [SerializeField]
    private SpriteRenderer _sun;

    [SerializeField]
    private SpriteRenderer _moon;

    [SerializeField]
    private Tilemap _background;

    [SerializeField]
    private float _radius;

    [SerializeField]
    private float _maxDarkness;

    [SerializeField]
    private UnityEvent _onBecomeDay = new UnityEvent();

    [SerializeField]
    private UnityEvent _onBecomeNight = new UnityEvent();

    /// <summary>
    /// The default enum value is day, so the cycle starts in daytime.
    /// </summary>
    private SectionType _current;
    /// <summary>
    /// Raw seconds within the current section, not a fraction.
    /// </summary>
    private float _progress;

    public UnityEvent OnBecomeDay => _onBecomeDay;
    public UnityEvent OnBecomeNight => _onBecomeNight;

    public bool IsDay => _current == SectionType.day;

    public bool IsNight => _current == SectionType.night;

    // Start is called before the first frame update
    void Start()
    {
        _onBecomeDay.Invoke();
    }

    // Update is called once per frame
    void Update()
    {
        _progress += Time.deltaTime;

        float progress = _current == SectionType.day ? _progress / _dayDuration : _progress / _nightDuration;
        // Clamping pins overshoot to exactly 1, which is what lets the equality checks below
        // detect the end of a section.
        progress = Mathf.Clamp01(progress);

        switch (_current)
        {
            case SectionType.day:
                _sun.gameObject.SetActive(true);
                // The angle (progress - 0.5) * π runs from -π/2 to π/2, so progress 0 puts the sun
                // at (-radius, 0), 0.5 at (0, radius) and 1 at (radius, 0).
                _sun.transform.localPosition = new Vector2(Mathf.Sin((progress - 0.5f) * Mathf.PI) * _radius, Mathf.Cos((progress - 0.5f) * Mathf.PI) * _radius);

                _moon.gameObject.SetActive(false);

                // Brightness is 1 at midday and _maxDarkness at both ends; at progress 0.25 darkness
                // is 0.5, halfway between.
                float darkness = Mathf.Abs(progress - 0.5f) * 2;
                float brightness = Mathf.Lerp(1, _maxDarkness, darkness);

                _background.color = new Color(brightness, brightness, brightness, 1f);

                // The night event fires before _current changes, so listeners reading IsNight
                // during it still see day.
                if (progress == 1f)
                {
                    _onBecomeNight.Invoke();
                    _current = SectionType.night;
                    _progress = 0f;
                }
                break;
            case SectionType.night:
                _moon.gameObject.SetActive(true);
                _moon.transform.localPosition = new Vector2(Mathf.Sin((progress - 0.5f) * Mathf.PI) * _radius, Mathf.Cos((progress - 0.5f) * Mathf.PI) * _radius);

                _sun.gameObject.SetActive(false);
                // Night uses a constant tint equal to the value reached at the end of day, so the
                // switch has no jump in brightness.
                _background.color = new Color(_maxDarkness, _maxDarkness, _maxDarkness, 1f);

                if (progress == 1f)
                {
                    // Here the state changes before the event fires, so day listeners already see
                    // IsDay true.
                    _current = SectionType.day;
                    _onBecomeDay.Invoke();
                    _progress = 0f;
                }
                break;
        }
    }
}
