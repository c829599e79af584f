using UnityEngine;

public class SelectMusicItem : MonoBehaviour {

	public int itemIndex;
	public UILabel titleLabel;
	public UILabel artistLabel;
	public LevelDisplay levelDisplay;
	public UISprite clearMark;
	public UISprite nomissMark;
	public UISprite icon;
	public UISprite focus;

	public void SetData(int itemIndex, MusicSelectInfo info){
		this.itemIndex = itemIndex;
		titleLabel.text = info.title;
		artistLabel.text = info.artist;
		// Hides its own object for the tutorial (level below 0) and shows its tutorial label.
		levelDisplay.SetLevel(info.level);
		clearMark.gameObject.SetActive(info.isClear);
		nomissMark.gameObject.SetActive(info.isNomiss);
		icon.spriteName = info.icon;
	}

	public void SetFocus(bool isFocus){
		focus.gameObject.SetActive(isFocus);
	}
}
