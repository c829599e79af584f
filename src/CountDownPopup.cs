/*
 * Runs a countdown while active, showing whole seconds left, a bar that fills once per second and
 * grows the bar with it, then invokes a completion callback once and hides itself.
 */
using UnityEngine;
using System;

public class CountDownPopup : MonoBehaviour {
    public UILabel countdownLabel;
    public UIProgressBar progress;
    float targetTime;
    float totalTime;
    Action _completeFunc;
    void Start()
    {
        Hide();
    }

    void Update () 
    {
        if (targetTime > 0)
        {
            targetTime -= Time.deltaTime;
            // Rounds up: 2.3 seconds left shows 3.
            countdownLabel.text = ((int)targetTime + 1).ToString();
            float value = 1 - targetTime % 1;
            progress.value = value;
            // Scale runs from 1.7 to 2.1 as value goes from 0 to 1.
            progress.transform.localScale = (1.7f + value / 2.5f ) * Vector3.one;
            if (targetTime <= 0)
            {
                if(_completeFunc != null)
                {
                    _completeFunc();
                    // Cleared so the callback cannot fire twice.
                    _completeFunc = null;
                }
                Hide();
            }
        }
	}

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void SetCountDown(float time, Action completeFunc)
    {
        targetTime = time;
        _completeFunc = completeFunc;
        Show();
    }
}
