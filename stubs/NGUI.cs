// Plain stand-in for the NGUI widgets: the fields the menu reads and writes, and the callback
// lists that the scene wires.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public float fillAmount;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIInput : MonoBehaviour
{
	public string value = string.Empty;
}

public class UISlider : MonoBehaviour
{
	public float value;
	public List<Action> onChange = new List<Action>();
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<Action> onClick = new List<Action>();
	/// <summary>
	/// The message a click sends.
	/// </summary>
	public void OnClick()
	{
		current = this;
		foreach (Action callback in onClick)
			callback();
	}
}
