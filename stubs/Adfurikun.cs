// Stand-in for the Adfurikun ad plugin: AdfurikunMovieRewardUtility (reward video) and
// AdfurikunUtility (banners, custom-size ads, interstitials). No ad is shown. The video is ready
// once an object is registered for its callbacks; playing it reports PREPARED then PLAY_FINISH to
// that object's MovieRewardCallback(ArrayList [status as int, ad info, message]) through
// SendMessage. The ad utility keeps which ads are shown and logs.
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	public enum ADF_MovieStatus
	{
		NOT_PREPARED,
		PREPARED,
		PLAYING,
		PLAY_FINISH,
		PLAY_ERROR,
		PLAY_FINISH_FOR_DOESNT_DISP
	}

	GameObject srcObject;

	public void setMovieRewardSrcObject(GameObject obj)
	{
		srcObject = obj;
		Debug.Log("Adfurikun: movie reward callbacks go to " + obj.name);
	}

	public bool isPreparedMovieReward()
	{
		return srcObject != null;
	}

	public void playMovieReward()
	{
		Debug.Log("Adfurikun: playing the reward movie (no ad here)");
		Callback(ADF_MovieStatus.PREPARED, "");
		Callback(ADF_MovieStatus.PLAY_FINISH, "");
	}

	void Callback(ADF_MovieStatus status, string message)
	{
		var vars = new ArrayList { (int)status, "stand-in", message };
		srcObject.SendMessage("MovieRewardCallback", vars, SendMessageOptions.DontRequireReceiver);
	}
}

public class AdfurikunUtility : MonoBehaviour
{
	public bool BannerShown { get; private set; }
	public bool CustomSizeAdShown { get; private set; }
	public int IntersAdCount { get; private set; }

	public void addCustomSizeAd(string appId, float x, float y, float width, float height, AdfurikunBannerAd.AndroidTransition transition, bool option)
	{
		CustomSizeAdShown = true;
		Debug.Log("Adfurikun: custom-size ad " + appId + " at (" + x + ", " + y + ") size " + width + "x" + height + " added, " + option);
	}

	public void showBannerAd(int index)
	{
		BannerShown = true;
		Debug.Log("Adfurikun: banner " + index + " shown");
	}

	public void hideBannerAd(int index)
	{
		BannerShown = false;
		Debug.Log("Adfurikun: banner " + index + " hidden");
	}

	public void showCustomSizeAd(int index)
	{
		CustomSizeAdShown = true;
		Debug.Log("Adfurikun: custom-size ad " + index + " shown");
	}

	public void hideCustomSizeAd(int index)
	{
		CustomSizeAdShown = false;
		Debug.Log("Adfurikun: custom-size ad " + index + " hidden");
	}

	public void showIntersAd(GameObject callbackObject, int index)
	{
		IntersAdCount++;
		Debug.Log("Adfurikun: interstitial " + index + " shown (no ad here)");
	}
}

public static class AdfurikunBannerAd
{
	public enum AndroidTransition { None }
}
