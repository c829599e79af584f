/*
 * isOut keeps the side in the sign of spikeObject's y scale. Show makes the spike active and
 * opaque at local y 250, while ShowDisable clears the flag at once and fades the sprite out over
 * 0.2 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class Spike : MonoBehaviour {
	public GameObject spikeObject;
	public UISprite sprite;
	public bool isActive;

	public bool isOut{
		get{
			return spikeObject.transform.localScale.y > 0;
		}
		set{
			// A y scale of -1 mirrors the spike onto the inner side.
			spikeObject.transform.localScale = new Vector3 (1, value ? 1 : -1, 1);
		}
	}

	public void Show(){
		isActive = true;
		sprite.color = Color.white;
		spikeObject.transform.localPosition = new Vector3(0, 250, 0);
	}

	public void ShowDisable(){
		isActive = false;
		DOTween.To (() => {return sprite.color;}, x => {sprite.color = x;}, new Color(1,1,1,0), 0.2f);
	}
}
