/*
 * Flashes two sprites to effectColor and back on each ShowBeat call, using DOTween color tweens.
 */
using UnityEngine;
using DG.Tweening;

public class BGEffect : MonoBehaviour {
	
	public UISprite top;
	public UISprite buttom;
	
	public Color startColor = new Color (1,1,1,0);
	public Color effectColor = Color.green;
	
	// Use this for initialization
	void Start () {
		top.color = startColor;
		buttom.color = startColor;
	}
	

	
	public void ShowBeat(){
		DOTween.To(()=>top.color, x=>{ top.color= x;}, effectColor, 0.1f);
		// The 0.1 s delay starts the fade back as the flash ends, so one beat lasts 0.3 s in
		// total.
		DOTween.To(()=>top.color, x=>{ top.color= x;}, startColor, 0.2f).SetDelay(0.1f);
		
		DOTween.To(()=>buttom.color, x=>{ buttom.color= x;}, effectColor, 0.1f);
		DOTween.To(()=>buttom.color, x=>{ buttom.color= x;}, startColor, 0.2f).SetDelay(0.1f);
	}
	
}
