// Stand-in for the NGUI widgets the scripts use (UILabel, UISprite, UIGrid, UISlider, TweenColor,
// TweenPosition) and the project's UITweener1/TweenColor1: state only, nothing is drawn. Written from the callers.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	/// <summary>
	/// Does nothing here, while NGUI adjusts the widget to a pixel-exact size.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

// Lays its active children out in a column, cellHeight apart.
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf)
				child.localPosition = new Vector3(0, -cellHeight * i++, child.localPosition.z);
	}
}

public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	protected float factor;
	protected bool forward = true;
	bool running = true;

	public void Play(bool forward)
	{
		this.forward = forward;
		// Play restarts from 0 (or from 1 when reversed) here, while NGUI's Play keeps the current
		// factor and only sets the direction.
		factor = forward ? 0f : 1f;
		running = true;
		enabled = true;
	}

	void Update()
	{
		if (!running)
			return;
		factor += (forward ? 1f : -1f) * Time.deltaTime / duration;
		bool finished = forward ? factor >= 1f : factor <= 0f;
		factor = Mathf.Clamp01(factor);
		Sample(factor);
		if (finished)
		{
			running = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected virtual void Sample(float t) { }

	protected void SampleColor(Color from, Color to, float t)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
			w.color = Color.Lerp(from, to, t);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float t) { SampleColor(from, to, t); }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }
}

public class UITweener1 : UITweener
{
	public void ResetStart()
	{
		factor = 0f;
		Sample(0f);
	}
}

public class TweenColor1 : UITweener1
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float t) { SampleColor(from, to, t); }
}
