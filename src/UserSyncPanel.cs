/*
 * Sync offset editor in hundredths. Up and down step the integer by one and store it divided by
 * 100 in GameData.userSync. SetSync only changes the display.
 */
using UnityEngine;

public class UserSyncPanel : MonoBehaviour 
{
	public UISimpleBtn upBtn;
	public UISimpleBtn downBtn;

	public UILabel syncLabel;


	int sync = 0;
	// Use this for initialization
	void Start () 
	{
		upBtn.clickHandler = UpSync;
		downBtn.clickHandler = DownSync;
	}
	
	public void SetSync(int n)
	{
		// Only the display changes here; GameData is written only by the up and down buttons.
		sync = n;
		ShowText();
	}

	void UpSync()
	{
		sync++;
		
		ShowText();

		GameData.instance.userSync = sync / 100f;
	}

	void DownSync()
	{
		sync--;
		
		ShowText();

		GameData.instance.userSync = sync / 100f;
	}

	void ShowText()
	{

		// Non-negative values get a plus sign, e.g. 5 gives +0.05, 0 gives +0.00 and -3 gives
		// -0.03.
		syncLabel.text =  sync >= 0 ? "+" : string.Empty;
		syncLabel.text += string.Format("{0:n2}",sync/100f);

	}
}
