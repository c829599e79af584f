/*
 * Fades one of five tutorial panels in and out on request. Only the most recently shown panel is
 * tracked, so HideTutorial fades that one and HideComplete deactivates it once the tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialManager : MonoBehaviour {

	public UIPanel tutorial_0;
	public UIPanel tutorial_1;
	public UIPanel tutorial_2;
	public UIPanel tutorial_3;
	public UIPanel tutorial_4;
	UIPanel activityTutorial;
	// Use this for initialization
	void Start () {
		AllHide ();
	}
	void AllHide(){
		tutorial_0.gameObject.SetActive (false);
		tutorial_1.gameObject.SetActive (false);
		tutorial_2.gameObject.SetActive (false);
		tutorial_3.gameObject.SetActive (false);
		tutorial_4.gameObject.SetActive (false);
	}
	public void ShowTutorial(int n){
		// Indices outside 0 to 4 are ignored.
		switch (n) {
		case 0:
			ShowTutorial(tutorial_0);
			break;
		case 1:
			ShowTutorial(tutorial_1);
			break;
		case 2:
			ShowTutorial(tutorial_2);
			break;
		case 3:
			ShowTutorial(tutorial_3);
			break;
		case 4:
			ShowTutorial(tutorial_4);
			break;
		}
	}

	public void ShowTutorial(UIPanel tuto){
		tuto.gameObject.SetActive (true);
		// Alpha is reset to 0 before the 0.4 s fade-in, so a panel shown again mid-fade restarts
		// from transparent.
		tuto.alpha = 0;
		DOTween.To(()=> {return tuto.alpha;}, x=> {tuto.alpha = x;}, 1, 0.4f);
		activityTutorial = tuto;
	}
	public void HideTutorial(float duration){
		if (activityTutorial == null) {
			return;
		}
		// The panel is captured locally so the completion callback deactivates this panel even if
		// another one is shown before the 0.2 s fade ends.
		UIPanel tuto = activityTutorial;
		DOTween.To(()=> {return tuto.alpha;}, x=> {tuto.alpha = x;}, 0, 0.2f).OnComplete(()=> HideComplete(tuto));
	}
	/// <summary>
	/// Clearing the reference lets a later HideTutorial return early, unless another panel is shown since.
	/// </summary>
	void HideComplete(UIPanel tuto){
		tuto.gameObject.SetActive (false);
		if (activityTutorial == tuto) {
			activityTutorial = null;
		}
	}
}
