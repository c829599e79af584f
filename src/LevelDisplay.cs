/*
 * Shows one icon per difficulty level, capped at 5, or shows the tutorial label instead when the
 * level is negative.
 */
using UnityEngine;
using DG.Tweening;

public class LevelDisplay : MonoBehaviour {

	public UISprite[] levelIcon;
	public UILabel tutorialLabel;

	public void SetLevel(int lv){
		if (lv>=0) {
			tutorialLabel.gameObject.SetActive(false);
			gameObject.SetActive(true);
		}else{
			tutorialLabel.gameObject.SetActive(true);
			gameObject.SetActive(false);
		}
		if (lv>5) {
			lv = 5;
		}
		for (int i=0; i<levelIcon.Length; i++) {
			UISprite icon = levelIcon[i];
			// Icon i is active when lv > i, so lv 3 shows icons 0 to 2.
			icon.gameObject.SetActive(lv>i);
		}
	}
}
