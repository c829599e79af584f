/*
 * Shows a health value clamped to 0..100 on a progress bar, with a brief bump added on each beat.
 */
using UnityEngine;
using DG.Tweening;

public class HPGauge : MonoBehaviour 
{
    public UISprite bar;
    public UIProgressBar progress;
    int _hp = 80;
    float addBeatValue;

    public int hp
    {
        get { return _hp; }
        set 
        {
            _hp = Mathf.Max(0, Mathf.Min(value, 100));
            // Full health fills the bar to 0.95.
            progress.value = hp * 0.0095f;
        }
    }

	void Start () 
    {
	
	}

    public void Init(int n = 80)
    {
        // Reapplies the stored value to refresh the bar.
        hp = _hp;
    }

    public void ShowBeat()
    {
        addBeatValue = 0;
        // Rises to 0.03 over 0.1 s, then a delayed tween returns it to 0 over 0.2 s; Update adds
        // it each frame.
        DOTween.To(() => addBeatValue, x => addBeatValue = x, 0.03f, 0.1f);
        DOTween.To(() => addBeatValue, x => addBeatValue = x, 0, 0.2f).SetDelay(0.1f);
    }
	
	// Update is called once per frame
	public void Update () 
    {
        progress.value = hp * 0.0095f + addBeatValue;
	}
}
