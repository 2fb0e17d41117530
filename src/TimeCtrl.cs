/*
 * Applies one temporary time scale at a time and restores a given scale afterwards; calls made
 * while waiting are ignored.
 */
using UnityEngine;

public class TimeCtrl : MonoBehaviour
{
    private bool _isWaiting = false;
    private float _backTimeScale;

    public void ChangeTimeScale(float scale, float waitTime, float backTimeScale)
    {
        if (!_isWaiting)
        {
            Debug.Log("時間操作");
            _isWaiting = true;
            _backTimeScale = backTimeScale;
            Time.timeScale = scale;
            // The delay is scaled, so waitTime works out to roughly real seconds.
            Invoke("FinishWaiting", waitTime * Time.timeScale);
        }
    }

    public void FinishWaiting()
    {
        Time.timeScale = _backTimeScale;
        _isWaiting = false;
    }
}
