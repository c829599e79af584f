/*
 * An item pickup that fades in to its tint and bobs at its spawn point; when collected it fades
 * out while growing fivefold. index and nodeIndex identify it to GameManager.SetItemEffect, which
 * passes them on to the orbit.
 */
using UnityEngine;
using DG.Tweening;

public class Item : MonoBehaviour {
	
	public GameObject itemObject;
	
	public UISprite sprite;
	
	public UISprite grow;
	
	public int nodeIndex;
	public int index;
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
			itemObject.transform.localScale = new Vector3 (1, yscale, 1);
		}
	}
	
	public void ShowBeat(){
		
		
	}
	
	public void ShowFade(){
		
		sprite.color = Color.white;
		
		grow.color = Color.white;
		
		
		
		sprite.transform.localScale = Vector3.one;
		
		grow.transform.localScale = Vector3.one;
		
		
		
		// Both sprites start white; the main sprite reaches color at 0.5 s and the glow at 0.6 s,
		// since each 0.3 s tween waits for its delay first.
		DOTween.To (() => {return sprite.color;}, x => {sprite.color = x;}, color, 0.3f).SetDelay(0.2f);
		
		DOTween.To (() => {return grow.color;}, x => {grow.color = x;}, color, 0.3f).SetDelay(0.3f);
		
		
		
		itemObject.transform.localPosition = new Vector3(0, 250, 0);
		
		itemObject.transform.DOLocalMoveY (255, 0.5f).SetLoops(-1, LoopType.Yoyo);
		
	}
	
	
	
	public void ShowDisable(){
		
		// Stops only the bobbing tween on itemObject.
		itemObject.transform.DOKill ();
		
		DOTween.To (() => {return sprite.color;}, x => {sprite.color = x;}, new Color(1,1,1,0), 0.2f);
		
		DOTween.To (() => {return grow.color;}, x => {grow.color = x;}, new Color(1,1,1,0), 0.2f);
		
		sprite.transform.DOScale (5, 0.2f);
		
		grow.transform.DOScale (5, 0.2f);
		
	}
	
	
	
}
