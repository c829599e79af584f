/*
 * A coin pickup that bobs between local Y 250 and 255 until it is collected, then fades out while
 * growing fivefold. The isOut setter mirrors the coin vertically to match the inner or outer side
 * of the orbit.
 */
using UnityEngine;
using DG.Tweening;

public class Coin : MonoBehaviour {
	public GameObject coinObject;
	public UISprite sprite;
	public UISprite grow;

	private bool _isOut = true;
	public Color color = Color.green;
	// Use this for initialization
	void Start () {
		_isOut = true;
		ShowFade ();
	}
	
	public bool isOut{
		get{
			return _isOut;
		}
		set{
			_isOut = value;
			int yscale = _isOut ? 1 : -1;
			coinObject.transform.localScale = new Vector3 (1, yscale, 1);
		}
	}
	
	public void ShowBeat(){
		
	}
	
	public void ShowFade(){
		sprite.color = Color.white;
		grow.color = Color.white;
		sprite.transform.localScale = Vector3.one;
		grow.transform.localScale = Vector3.one;
		coinObject.transform.localPosition = new Vector3(0, 250, 0);
		coinObject.transform.DOLocalMoveY (255, 0.5f).SetLoops(-1, LoopType.Yoyo);
	}
	
	public void ShowDisable(){
		// Stops the endless bobbing tween first; the fade and scale tweens run on the sprites, not
		// on coinObject.
		coinObject.transform.DOKill ();
		DOTween.To (() => {return sprite.color;}, x => {sprite.color = x;}, new Color(1,1,1,0), 0.2f);
		DOTween.To (() => {return grow.color;}, x => {grow.color = x;}, new Color(1,1,1,0), 0.2f);
		sprite.transform.DOScale (5, 0.2f);
		grow.transform.DOScale (5, 0.2f);
	}
}
