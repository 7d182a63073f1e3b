// Stand-in for the WebViewObject web view plugin: no page is shown. It keeps the url it is asked to
// load and whether it is visible, and logs.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string Url { get; private set; }
	public bool Visible { get; private set; }

	public void Init(Action<string> callback)
	{
		Debug.Log("WebViewObject: initialized");
	}

	public void LoadURL(string url)
	{
		Url = url;
		Debug.Log("WebViewObject: load " + url);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Debug.Log("WebViewObject: margins " + left + ", " + top + ", " + right + ", " + bottom);
	}

	public void SetVisibility(bool visible)
	{
		Visible = visible;
		Debug.Log("WebViewObject: " + (visible ? "shown" : "hidden"));
	}
}
