/*
 * Shows a lock notice whose text depends on the song index, with a like button that unlocks index
 * 6 and refreshes the title screen's selection.
 */
using UnityEngine;

public class UnlockControl : MonoBehaviour {

    public UILabel discriptLabel;
    public UISimpleBtn FBLikeBtn;

    // Use this for initialization
    void Start()
    {
        FBLikeBtn.clickHandler = LikeFb;
    }
	
    void LikeFb()
    {
        GameData.instance.isLikeFB = true;
        GameData.instance.SetUnlockPlayMusic(6);
        Application.OpenURL("https://fanpage.example/rhythmgame/");
        // Reselecting reruns the playability check, so the lock notice hides for the now unlocked
        // song.
        TitleUI.instance.ReselectSong();
    }

    public void Show(int index)
    {
        // The like button appears only for index 6; indexes other than 6 and 7 keep the previous
        // text.
        FBLikeBtn.Hide();
        switch (index)
        {
            case 6:
                discriptLabel.text = LocalizationManager.instance.GetText("LikeFB");
                FBLikeBtn.Show();
                break;
            case 7:
                discriptLabel.text = LocalizationManager.instance.GetText("CLEAR_LUV_U");
                break;
        }
        Show();
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
