using UnityEngine;
using System.Collections;
using JsonFx.Json;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class TitleUI : MonoBehaviour 
{
    public static TitleUI instance;
    public UIPanel songSelectUI;
    public PlayBtnPanel playBtnPanel;
    public UIProgressBar progressUI;
    public UILabel totalDownloadLabel;
    public UISprite titleObject;
    public TextAsset musicPackAsset;
    public TextAsset musicListAsset;
    public ArcScrollList musicSelectList;
    public UISimpleBtn startBtn;
    public UISimpleBtn settingBtn;
    public SongInfoPopup songInfoPopup;
    public SettingPopup settingPopup;

    public UISimpleBtn likeFB;
    public UISimpleBtn achivementBtn;
    public UISimpleBtn shopBtn;
    public CrystalDisplayer crystalDisplayer;
    public AudioSource audioSource;
    SongInfo[] songList;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        startBtn.Hide();
        startBtn.clickHandler = StartGame;
        settingBtn.clickHandler = settingPopup.Show;
        crystalDisplayer.Hide();
#if UNITY_ANDROID
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
    .Build();
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        // Activate the Google Play Games platform
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate();
        Debug.Log("-------->    LoginSuccess" + Social.localUser.authenticated);
        if (Social.localUser.authenticated == false)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                Debug.Log("LoginSuccess    " + success);
                if (success == true)
                {
                    Social.ReportProgress("YOUR_LOGIN_ACHIEVEMENT_ID", 100, s => Debug.Log("achievement_login_success    " + s));
                }
                BundlePackageDownload();

            });
        }
        else
        {
            BundlePackageDownload();
        }
        achivementBtn.Show();
        achivementBtn.clickHandler = () => Social.ShowAchievementsUI();
#endif

        titleObject.color = Color.white;
        progressUI.transform.localScale = Vector3.one;
        songSelectUI.alpha = 0;
        playBtnPanel.playGameHandler = CheckProLicense;
        playBtnPanel.panel.alpha = 0;
        playBtnPanel.gameObject.SetActive(false);
        likeFB.clickHandler = FaceBookLike;
        shopBtn.clickHandler = PopupManager.instance.ShowShopPopup;
        Debug.Log(Application.systemLanguage);
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                LocalizationManager.instance.setLocalization("ko_kr");
                break;
            default:
                LocalizationManager.instance.setLocalization("en_us");
                break;
        }
        PandoraGate.instance.Payment.setPaymentStore(PandoraPaymentGate.PAYMENT_STORE.GOOGLE_PLAY_STORE);
        PandoraGate.instance.Payment.onPaymentHandler = GameData.instance.OnPurchaseItem;
        PandoraGate.instance.init();
        Debug.Log("----->" + GameData.instance.isProLicense);
         AdManager.instance.Init(false);
    }

    public void UpdateInfo()
    {
        crystalDisplayer.SetCrystal(GameData.instance.crystal);
    }
    void FaceBookLike()
    {
        GameData.instance.isLikeFB = true;
        GameData.instance.SetUnlockPlayMusic(6);
        Application.OpenURL("https://fanpage.example/rhythmgame/");
        ReselectSong();
        UpdateInfo();
    }

    void SetMusicList()
    {
        songList = JsonReader.Deserialize<SongInfo[]>(musicListAsset.text);
        List<MusicSelectInfo> dataList = new List<MusicSelectInfo>();
        for (int i = 0; i < songList.Length; i++)
        {
            SongInfo info = songList[i];
            MusicSelectInfo musicInfo = new MusicSelectInfo(info.songName, info.artist);
            musicInfo.bpm = info.bpm;
            musicInfo.rank = 1;
            musicInfo.level = info.level;
            musicInfo.isClear = GameData.instance.CheckIsClear(info.index);
            musicInfo.isNomiss = GameData.instance.CheckIsNomiss(info.index);
            musicInfo.songIndex = info.index;
            musicInfo.icon = GetIconNameByBundlepackageName(info.bundlepackageName);
            dataList.Add(musicInfo);
            GameData.instance.AddPlayList(info.index, info.isUnlock);
        }
        dataList.Sort((i0, i1) => i0.level.CompareTo(i1.level));
        musicSelectList.OnChangeIndex = SelectedSongByMusicSelect;
        musicSelectList.SetData(dataList);
        

    }

    string GetIconNameByBundlepackageName(string bundlePackName)
    {
        switch (bundlePackName)
        {
            case "ncs_0":
                return "ncs";
            case "enoch":
                return "enoch";
            default:
                return "ncs";
        }
    }

    void SelectedSongByMusicSelect(int index)
    {
        int music_index = musicSelectList.GetData(index).songIndex;
        SelectedSong(music_index);
    }
    void SelectedSong(int index)
    {
        if (!isShowMusicList)
        {
            return;
        }
        audioSource.DOKill();
        audioSource.Stop();
        selectedSong = songList[index];
        playBtnPanel.SetUnlock(selectedSong.index, selectedSong.level);
        StopCoroutine("LoadSongBundle");
        StartCoroutine("LoadSongBundle");
    }

    public void ReselectSong()
    {
        if (selectedSong == null)
        {
            return;
        }
        SelectedSong(selectedSong.index);
    }

    public void ShowSongInfoPopup()
    {
        songInfoPopup.ShowSongInfo(selectedSong);
    }

    IEnumerator LoadSongBundle()
    {
        yield return new WaitForSeconds(0.1f);
        LoadResource(selectedSong.audioPath);

    }

    void LoadResource(string path)
    {
        audioSource.clip = Resources.Load<AudioClip>(path);
        audioSource.time = 30;
        PlayPreview();
    }

    void OnCompleteBundleLoad(string str, AssetBundle bundle)
    {
        audioSource.clip = bundle.LoadAsset<AudioClip>(selectedSong.audioPath);
        audioSource.time = 30;
        PlayPreview();
    }

    void PlayPreview()
    {
        audioSource.volume = 0;
        audioSource.DOFade(0.7f, 2.5f);
        audioSource.DOFade(0, 2f).SetDelay(10).OnComplete(PlayPreview);

        
        audioSource.Play();
    }

    void BundlePackageDownload()
    {
        if (!GameData.instance.isCompleteTutorial)
        {
            AllBundleComplete();
            return;
        }
        
        SetMusicList();
        totalDownloadLabel.gameObject.SetActive(false);
        StartGame();
    }
    
    void UpdateDownloadInfo(float progress, int current, int total)
    {
        if (total == -1)
        {
            progressUI.value = 1;
            totalDownloadLabel.text = "Done.";
            return;
        }
        progressUI.value = progress;
        totalDownloadLabel.text = current + " / " + total;
    }

    void AllBundleComplete()
    {
        GameData.instance.isBundleDownloadComplete = true;
        ShowStartBtn();
    }

    void ShowStartBtn()
    {
        SetMusicList();
        totalDownloadLabel.gameObject.SetActive(false);
        startBtn.Show();
    }

    void StartGame()
    {
        startBtn.Hide();

        DOTween.To(() => titleObject.color, x => titleObject.color = x, new Color(1, 1, 1, 0), 0.3f)
            .OnComplete(() => 
            {
                ShowSelectMusic();
            });

        if (GameData.instance.isProLicense)
        {
            Social.ReportProgress("YOUR_PRO_ACHIEVEMENT_ID", 100, s => Debug.Log("achievement_youre_pro    " + s));
        }
    }

    private void CheckProLicense()
    {
        if (GameData.instance.isProLicense || selectedSong.level < 0)
        {
            PlayGame();
            return;
        }
        PopupManager.instance.ShowMessagePopup(LocalizationManager.instance.GetText("UPGRADE_LICENSE"), GotoProLicense, CheckUseCrystalPlay);
             

    }

    private void CheckUseCrystalPlay()
    {
        if (GameData.instance.UseCrystal(1))
        {
            PlayGame();
        }
        else
        {
            PopupManager.instance.ShowMessagePopup(LocalizationManager.instance.GetText("NEED_MORE_CRYSTAL"), ShowShop, ShowWait);
        }
    }

    private void ShowShop()
    {
        PopupManager.instance.ShowShopPopup();
    }

    private void ShowWait()
    {
        PopupManager.instance.ShowWaitingPopup(40.5f, GotoProLicense, PlayGame);
    }

    private void ShowWaitingpopup()
    {
        if (AdManager.instance.CheckUnityAdAble())
        {
            PopupManager.instance.ShowMessagePopup("wait for Ad.");
            AdManager.instance.onAdViewComplete = ResultAdView;
            AdManager.instance.PlayUnityAd();
            return;
        }
        PopupManager.instance.ShowWaitingPopup(40.5f, GotoProLicense, PlayGame);
    }

    private void ResultAdView(bool isComplete, string msg)
    {
        PopupManager.instance.HideMessagePopup();
        if (isComplete)
        {
            PopupManager.instance.ShowMessagePopup(LocalizationManager.instance.GetText("COMPLETE_AD"), PlayGame);
        }
        else
        {
            PopupManager.instance.ShowWaitingPopup(40.5f, GotoProLicense, PlayGame);
        }
    }


    private void GotoProLicense()
    {
        PopupManager.instance.ShowMessagePopup(LocalizationManager.instance.GetText("PURCHASE_LICENSE"), PurchaseLicense, null);
    }

    private void PurchaseLicense()
    {
        Debug.Log("bc_pro_license");
        PopupManager.instance.ShowMessagePopup(LocalizationManager.instance.GetText("WAITING_PURCHASE"));
        PandoraGate.instance.Payment.buyItem("bc_pro_license", string.Empty);
    }

    private void PlayGame()
    {
        GameData.instance.selectedSong = songList[musicSelectList.selectedSongIndex];
        GameData.instance.gameMode = playBtnPanel.selectedMode;
        GameData.instance.TryGame(GameData.instance.selectedSong.index);
        UpdateInfo();
        SceneManager.LoadScene("Game");
    }

    void ShowSelectMusic()
    {
        crystalDisplayer.Show();
        UpdateInfo();

        if (!GameData.instance.isCompleteTutorial)
        {
            SelectedSong(0);
            PlayGame();
            return;
        }
        else
        {
            if (GameData.instance.selectedSong != null)
            {
                musicSelectList.selectedIndex = musicSelectList.GetIndexBySongIdx(GameData.instance.selectedSong.index);
            }

            progressUI.transform.DOScale(4f, 0.5f);
            DOTween.To(() => songSelectUI.alpha, x => songSelectUI.alpha = x, 1f, 0.5f)
                .OnComplete(()=> 
                {
                    ShowPlayBtnPanel();
                });
        }
        isShowMusicList = true;
        SelectedSong(musicSelectList.selectedSongIndex);
    }

    void ShowPlayBtnPanel()
    {
        DOTween.To(() => playBtnPanel.panel.alpha, x => playBtnPanel.panel.alpha = x, 1f, 0.5f);
        playBtnPanel.gameObject.SetActive(true);
    }
    

    void BundleDownLoadComplete(string bundleName, AssetBundle bundle)
    {

    }

    private bool isShowMusicList;
    private SongInfo selectedSong;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (PopupManager.instance.CheckESC())
            {
                return;
            }
            if (CheckESC())
            {
                return;
            }
            PopupManager.instance.ShowMessagePopup(LocalizationManager.instance.GetText("byebye"), QuitGame);

        }
    }

    private bool CheckESC()
    {
        if (songInfoPopup.isShow)
        {
            songInfoPopup.Hide();
            return true;
        }
        if(settingPopup.CheckESC())
            return true;

        return false;
    }

    void QuitGame()
    {
        GameData.instance.SaveData();
        Application.Quit();
    }
}
