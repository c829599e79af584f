/*
 * Slides content upward from y 0 to endY after each Show, and hides when the close button is
 * clicked.
 */
using UnityEngine;

public class CreatedPopup : MonoBehaviour {
    public UISimpleBtn closeBtn;
    public Transform contentTransform;
    public float endY = 1200;
    public bool isShow;
    float moveY;
    void Start()
    {
        closeBtn.clickHandler = Hide;
    }

	// Update is called once per frame
	void Update () 
    {
        if (contentTransform.localPosition.y < endY)
        {
            moveY += Time.deltaTime * 50f;
            contentTransform.localPosition = new Vector3(0, Mathf.Clamp(moveY, 0, endY), 0);
        }
	}

    public void Show()
    {
        isShow = true;
        this.gameObject.SetActive(true);
        contentTransform.localPosition = Vector3.zero;
        // Starting at -90 with 50 units per second and a clamp at 0 holds the content still for
        // about 1.8 s before it rises.
        moveY = -90;
    }

    public void Hide()
    {
        isShow = false;
        this.gameObject.SetActive(false);
    }
}
