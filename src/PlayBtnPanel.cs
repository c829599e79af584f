/*
 * Forwards the play button to playGameHandler and shows or hides that button and a lock notice by
 * whether a song is playable.
 */
using UnityEngine;
using DG.Tweening;
using System;
public class PlayBtnPanel : MonoBehaviour {

    public UIPanel panel;
    public UISimpleBtn PlayBtn;
    public UILabel useCrystalLabel;
    public UIToggle mode_normal;
    public UIToggle mode_classic;
    public UIToggle mode_hardcore;
    public UnlockControl unlockPnl;
    public Action playGameHandler;
    /// <summary>
    /// Returns CLASSIC whatever the mode toggles show.
    /// </summary>
    public GameManager.GAME_MODE selectedMode
    { 
        get
        {
            return GameManager.GAME_MODE.CLASSIC;
        }
    }
    void Start()
    {
        PlayBtn.clickHandler = PlayGame;
        unlockPnl.Hide();
        if (panel == null)
        {
            // Falls back to the panel on this object when none was assigned.
            panel = GetComponent<UIPanel>();
        }
    }

    void PlayGame()
    {
        if (playGameHandler != null)
        {
            playGameHandler();
        }
    }

    public void SetUnlock(int index, int level = 1)
    {
        // A locked song hides the play button and shows the lock notice for that index.
        bool _isUnlock = GameData.instance.CheckIsPlayable(index);
        SetUnlock(_isUnlock, level);
        if (!_isUnlock)
        {
            unlockPnl.Show(index);

        }else
        {
            unlockPnl.Hide();
        }
    }

    public void SetUnlock(bool isUnlock, int level = 1)
    {
        Debug.Log("SetUnlock  " + isUnlock);
        if (!isUnlock)
        {
            PlayBtn.Hide();
        }
        else
        {
            PlayBtn.Show();
            // The crystal cost label shows only without a pro license and when level is above 0.
            useCrystalLabel.gameObject.SetActive(!GameData.instance.isProLicense && level > 0);
        }
        
    }

    
}
