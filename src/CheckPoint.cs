/*
 * A checkpoint marker whose effect sprite is white when shown and turns cyan once Active is called
 * on contact.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {

	public UISprite effect;

	// Use this for initialization
	void Start () {
	
	}
	public void show(){
		gameObject.SetActive (true);
		SetColor (Color.white);
	}
	public void hide(){
		gameObject.SetActive (false);
	}
	public void Active(){
		SetColor (Color.cyan);
	}
	public void SetColor(Color color){
		effect.color = color;
	}
}
