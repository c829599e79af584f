// Stand-in for NGUI: the widget values the game sets, and UIEventListener whose callbacks the host fires.
using System;
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public Color color = Color.white;
	public string spriteName;
	public void MakePixelPerfect() { }
}

public class UILabel : MonoBehaviour { public string text = ""; }
public class UIPanel : MonoBehaviour { public float alpha = 1; }
public class UIProgressBar : MonoBehaviour { public float value = 1; }
public class UIToggle : MonoBehaviour { }

public class UIEventListener : MonoBehaviour
{
	public Action<GameObject> onClick, onDragStart, onDragEnd;
	public Action<GameObject, bool> onPress;
	public Action<GameObject, Vector2> onDrag;

	public static UIEventListener Get(GameObject go)
	{
		var l = go.GetComponent<UIEventListener>();
		return l != null ? l : go.AddComponent<UIEventListener>();
	}
}
