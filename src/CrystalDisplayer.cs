/*
 * Shows or hides a crystal count label.
 */
using UnityEngine;

public class CrystalDisplayer : MonoBehaviour {

    public UILabel label;
	
	public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void SetCrystal(int n)
    {
        // n0 adds group separators and no decimals: 1234 gives " x 1,234".
        label.text = string.Format(" x {0:n0}", n);
    }

}
