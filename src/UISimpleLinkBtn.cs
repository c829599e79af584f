/*
 * Link button that opens linkURL after running the normal click handlers.
 */
using UnityEngine;

public class UISimpleLinkBtn : UISimpleBtn
{
	public string linkURL;

	protected override void _OnClick(GameObject go)
	{
		base._OnClick(go);
		Application.OpenURL(linkURL);
	}

	public void SetLinkBtn(string url = "")
	{
		// A null or empty URL hides the button.
		if(string.IsNullOrEmpty(url))
			Hide();
		else
		{
			if(!url.StartsWith("http://") &&  !url.StartsWith("https://"))
				url = "http://"+url;
			

			linkURL = url;
			Show();
		}
	}
}
