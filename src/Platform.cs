/*
 * Hides the platform's content _disappearDelay seconds after the player lands on it at night, or
 * after night begins while the player is already on it. When day begins, pending hides are stopped
 * and the content is shown again. All three hooks are registered in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Platform : MonoBehaviour
{
    [SerializeField]
    private OnPlatformTrigger _onPlatformTrigger;

    [SerializeField]
    private float _disappearDelay;

    [SerializeField]
    private GameObject _content;

    [SerializeField]
    private DayNightCycle _dayNightCycle;

    private IEnumerator DisappearRoutine()
    {
        yield return new WaitForSeconds(_disappearDelay);
        _content.SetActive(false);
    }

    private void OnPlayerLandOn()
    {
        // Landing during the day starts nothing.
        if (_dayNightCycle.IsNight)
        {
            StartCoroutine(DisappearRoutine());
        }
    }

    private void RestorePlatform()
    {
        // Stopping pending delays keeps a hide started just before dawn from hiding the restored
        // platform.
        StopAllCoroutines();
        _content.SetActive(true);
    }

    // Start is called before the first frame update
    void Start()
    {
        _onPlatformTrigger.OnPlayerLandOn.AddListener(OnPlayerLandOn);
        _dayNightCycle.OnBecomeDay.AddListener(RestorePlatform);
        _dayNightCycle.OnBecomeNight.AddListener(DisappearIfOn);
    }

    private void DisappearIfOn()
    {
        if (_onPlatformTrigger.PlayerOnPlatform)
        {
            StartCoroutine(DisappearRoutine());
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
