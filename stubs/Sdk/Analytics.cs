// Plain stand-ins of the analytics SDKs (GoogleAnalyticsV4 and AdtixInitializer) and of the web
// view plugin (WebViewObject): they record what the game tells them; nothing is sent or shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public static GoogleAnalyticsV4 instance;
	public readonly List<string> screens = new List<string>();
	public int sessions;

	void Awake() { instance = this; }
	public void LogScreen(string title) { screens.Add(title); }
	public void StartSession() { sessions++; }
}

public class AdtixInitializer : MonoBehaviour
{
	public readonly List<string> screens = new List<string>();
	public void SendScreenName(string screenName) { screens.Add(screenName); }
}

public class WebViewObject : MonoBehaviour
{
	public string url;
	public int[] margins;
	public bool visible;
	public readonly List<string> scripts = new List<string>();
	public Action<string> callback;

	public void Init(Action<string> cb = null, bool transparent = false, string ua = "") { callback = cb; }
	public void SetMargins(int left, int top, int right, int bottom) { margins = new[] { left, top, right, bottom }; }
	public void SetVisibility(bool v) { visible = v; }
	public void LoadURL(string url) { this.url = url; }
	public void EvaluateJS(string js) { scripts.Add(js); }
}
