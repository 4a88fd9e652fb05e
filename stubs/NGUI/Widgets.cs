// Stand-in for NGUI's widgets, panels and layout: holders of the values the game reads and writes;
// nothing is drawn.
using System;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public float alpha = 1f;
	public bool isAnchored;

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top) { isAnchored = go != null; }
}

public class UIWidget : UIRect
{
	public int width = 100;
	public int height = 100;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UITexture : UIWidget { }

public class UIPanel : UIRect
{
	/// <summary>The panel fills the screen.</summary>
	public Vector2 GetViewSize() { return new Vector2(Screen.width, Screen.height); }
}

public class UIScrollView : MonoBehaviour
{
	public Bounds bounds;
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	/// <summary>Lays the children out in order, one cell apart.</summary>
	public void Reposition()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(i * cellWidth, 0f, 0f) : new Vector3(0f, -i * cellHeight, 0f);
		}
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public Action onFinished;
	public GameObject centeredObject { get; private set; }

	public void CenterOn(Transform target)
	{
		if (target == null) return;
		centeredObject = target.gameObject;
		onFinished?.Invoke();
	}
}

public static class NGUIMath
{
	/// <summary>No root scales the interface here, so a screen pixel is one interface pixel.</summary>
	public static Vector2 ScreenToPixels(Vector2 pos, Transform relativeTo) { return pos; }
}

/// <summary>Created on first use, on an object named "_RealTime".</summary>
public class RealTime : MonoBehaviour
{
	static RealTime _instance;

	public static float deltaTime
	{
		get
		{
			if (_instance == null) _instance = new GameObject("_RealTime").AddComponent<RealTime>();
			return Time.deltaTime;
		}
	}
}
