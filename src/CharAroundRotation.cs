/*
 * Handles the player sprite, which sits either outside or inside the orbit and shows this by
 * flipping its Y scale between 1 and -1. Taps go through SwitchingPosition, which acts only
 * between PlayStart and Stop, while SetPosition applies directly. Each real change of side plays a
 * short ghost of the sprite that expands and fades.
 */
using UnityEngine;
using DG.Tweening;

public class CharAroundRotation : MonoBehaviour {
	bool isPlaying;
	public UISprite myChar;
	public UISprite beatEffect;

	// Use this for initialization
	void Start () {
	
	}
	public void PlayerInit(){
		isPlaying = false;
		SetPosition (true);
		Quaternion quat = new Quaternion ();
		quat.eulerAngles = Vector3.zero;
		transform.localRotation = quat;
	}
	public void PlayStart(){
		isPlaying = true;
		Debug.Log ("char PlayStart");
	}
	public void Stop(){
		isPlaying = false;
	}

	bool isOut = true;
	public void ShowEffect(){
		beatEffect.color = Color.white;
		beatEffect.transform.localScale = myChar.transform.localScale;
		beatEffect.transform.position = myChar.transform.position;
		beatEffect.transform.rotation = myChar.transform.rotation;
		DOTween.To(()=> {return beatEffect.color;}, x=> {beatEffect.color = x;}, new Color(1,1,1,0), 0.2f);
		// The ghost grows to 1.7 times, e.g. (1,-1,1) becomes (1.7,-1.7,1.7), while its alpha
		// fades to 0 over the same 0.2 s.
		DOTween.To(()=> {return beatEffect.transform.localScale;}, x=> {beatEffect.transform.localScale = x;}, beatEffect.transform.localScale * 1.7f, 0.2f);
	}
	
	public void Rotate(float r){
		transform.Rotate (Vector3.back, r);
	}
	
	public bool isInner{
		get{
			return !isOut;
		}
	}

	public void SwitchingPosition(){

		if (!isPlaying) {
			return;
		}
		SetPosition (!isOut);

	}

	public void SetPosition(bool _isOut){
		// Setting the current side again returns early, so no effect plays; PlayerInit therefore
		// changes nothing visible when the sprite is already outside.
		if (isOut == _isOut) {
			return;
		}
		isOut = _isOut;
		int yscale = isOut ? 1 : -1;
		myChar.transform.localScale = new Vector3 (1, yscale, 1);
		ShowEffect ();
	}


}
