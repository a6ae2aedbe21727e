// Stand-in for the UniWebView plug-in: a web view that keeps the page it is asked to load; there is no screen to show it on.
using UnityEngine;

public struct UniWebViewEdgeInsets
{
	public int top;
	public int left;
	public int bottom;
	public int right;

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
	{
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}
}

public struct UniWebViewMessage
{
	public string rawMessage;
}

public class UniWebView : MonoBehaviour
{
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);

	public event ReceivedMessageDelegate OnReceivedMessage;

	public bool zoomEnable;

	public UniWebViewEdgeInsets insets;

	public string url { get; private set; }

	public bool isShown { get; private set; }

	public void SetShowSpinnerWhenLoading(bool show)
	{
	}

	public void SetSpinnerLabelText(string text)
	{
	}

	public void SetUseWideViewPort(bool use)
	{
	}

	public void ShowToolBar(bool animate)
	{
	}

	public void Load(string url)
	{
		this.url = url;
	}

	public void Show()
	{
		isShown = true;
	}

	public void Hide()
	{
		isShown = false;
	}
}
