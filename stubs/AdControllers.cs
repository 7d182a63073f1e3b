// Stand-in for the AMoAd and AndC ad plugins' controller components (AMoAdController,
// AndCController), which AdsManager finds among its children by object name. No ad is shown: each
// keeps whether it was initialized and whether its ad is shown, and logs.
using UnityEngine;

public abstract class AdControllerStandIn : MonoBehaviour
{
	public bool Initialized { get; private set; }
	public bool Shown { get; private set; }

	protected abstract string Network { get; }

	public void Init()
	{
		Initialized = true;
		Debug.Log(Network + ": " + name + " initialized");
	}

	public void Show()
	{
		Shown = true;
		Debug.Log(Network + ": " + name + " shown");
	}

	public void Hide()
	{
		Shown = false;
		Debug.Log(Network + ": " + name + " hidden");
	}
}

public class AMoAdController : AdControllerStandIn
{
	protected override string Network { get { return "AMoAd"; } }
}

public class AndCController : AdControllerStandIn
{
	protected override string Network { get { return "AndC"; } }
}
