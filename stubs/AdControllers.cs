// Stand-in for the AMoAd and AndC ad plugins' controller components (AMoAdController,
// AndCController), which AdsManager finds among its children by object name. No ad is shown: each
// keeps whether it was initialized and whether its ad is shown, and logs.
using UnityEngine;

public class AMoAdController : MonoBehaviour
{
	public bool Initialized { get; private set; }
	public bool Shown { get; private set; }

	public void Init()
	{
		Initialized = true;
		Debug.Log("AMoAd: " + name + " initialized");
	}

	public void Show()
	{
		Shown = true;
		Debug.Log("AMoAd: " + name + " shown");
	}

	public void Hide()
	{
		Shown = false;
		Debug.Log("AMoAd: " + name + " hidden");
	}
}

public class AndCController : MonoBehaviour
{
	public bool Initialized { get; private set; }
	public bool Shown { get; private set; }

	public void Init()
	{
		Initialized = true;
		Debug.Log("AndC: " + name + " initialized");
	}

	public void Show()
	{
		Shown = true;
		Debug.Log("AndC: " + name + " shown");
	}

	public void Hide()
	{
		Shown = false;
		Debug.Log("AndC: " + name + " hidden");
	}
}
