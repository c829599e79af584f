/*
 * Song credits popup. ShowSongInfo fills artist, song and note-creator labels and sets three link
 * buttons; each link button hides itself when given an empty link. It then maps the bundle package
 * name to a provider logo and shows the popup.
 */
using UnityEngine;

public class SongInfoPopup : MonoBehaviour 
{
	public UILabel artistLabel;
	public UILabel songLabel;
	public UILabel noteCreaterLabel;
	public UISimpleLinkBtn youtubeBtn;


	public UISimpleLinkBtn artistSnsBtn;
	public UISimpleLinkBtn noteCreateSnsBtn;

	public UISprite providerLogo;

	public UISimpleBtn closeBtn;
	public bool isShow = false;

	void Start()
	{
		closeBtn.clickHandler = Hide;
	}

	public void Show()
	{
		isShow = true;
		this.gameObject.SetActive(true);
	}

	public void Hide()
	{
		isShow = false;
		this.gameObject.SetActive(false);
	}

	public void ShowSongInfo(SongInfo info)
	{
		Debug.Log(info.artist);
		artistLabel.text = info.artist;
		noteCreaterLabel.text = info.bmsArtist;
		songLabel.text = info.songName;
		youtubeBtn.SetLinkBtn(info.youtubeLink);
		artistSnsBtn.SetLinkBtn(info.artistLink);
		noteCreateSnsBtn.SetLinkBtn(info.bmsArtistLink);
		SetProviderLogo(GetIconNameByBundlepackageName(info.bundlepackageName));
		Show();
	}

	string GetIconNameByBundlepackageName(string bundlePackName)
	{
		// Any name other than the two listed falls back to ncs, so this path always yields a known
		// logo name.
		switch(bundlePackName)
		{
		case "ncs_0" : 
			return "ncs";
		case "enoch" :
			return "enoch";
		default :
			return "ncs";
		}
	}

	void SetProviderLogo(string provider)
	{
		Debug.Log("provider  "+provider);
		// Trimming lets names with surrounding spaces still match; any other name hides the logo.
		switch(provider.Trim())
		{
		case "ncs" : 
			Debug.Log("provider  "+provider);
			providerLogo.gameObject.SetActive(true);
			providerLogo.spriteName = "logo_ncs";
			break;
		case "enoch" : 
			Debug.Log("provider  "+provider);
			providerLogo.gameObject.SetActive(true);
			providerLogo.spriteName = "logo_enoch";
			break;
		default :
			providerLogo.gameObject.SetActive(false);
			break;

		}
	}

}
