/*
 * Bridges the game to a native Android helper class. Most static methods check isPhonePlatform; on
 * a device they create an AndroidJavaClass for JAVA_CLASS and call a static Java method, and
 * otherwise they return a fixed default so the editor keeps running. Many calls are further
 * limited to either the Google build or the non-Google build through
 * FrameworkInit.instance.isGoogleVersion. Results that arrive later (purchases, finished videos,
 * gifts and offers) come in through the public instance methods that take one string; these parse
 * it and raise the matching static events. Analytics helpers build string dictionaries, convert
 * them with dicToMap and send them through StatisticsCustomEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TRPlatform : MonoBehaviour
{
	/// <summary>
	/// Name of the Java class whose static methods every native call here invokes; each call
	/// creates a new AndroidJavaClass handle rather than reusing one.
	/// </summary>
	private static string JAVA_CLASS = "tr.common.MyPlatform";

	public delegate void _FuncWithIntString(int i, string s);

	public delegate void _FuncWithInt(int i);

	public delegate void _FuncWithNoArgs();

	/// <summary>
	/// Raised by onPurchaseItemComplete with the integer before the first comma of the native
	/// message and the text after it.
	/// </summary>
	public static event _FuncWithIntString PurchaseItemComplete;

	/// <summary>
	/// Raised by onFinishWatchVideo, which then removes all subscribers, so callers must subscribe
	/// again before each video.
	/// </summary>
	public static event _FuncWithNoArgs FinishWatchVideo;

	/// <summary>
	/// Unlike FinishWatchVideo, subscribers stay attached after onFinishWatchGift raises this.
	/// </summary>
	public static event _FuncWithNoArgs FinishWatchGift;

	/// <summary>
	/// Receives the coin count that onFinishOffer parses from the native message.
	/// </summary>
	public static event _FuncWithInt FinishOffer;

	/// <summary>
	/// True only when FrameworkInit.instance.isUseSdk is set and the game is not running in the
	/// macOS or Windows editor; every native call below is skipped when it is false. Any other
	/// platform counts as a phone here.
	/// </summary>
	private static bool isPhonePlatform()
	{
		if (FrameworkInit.instance.isUseSdk)
		{
			return Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor;
		}
		return false;
	}

	public static void CopyImageToPhotoForder(string sourcePath)
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("CopyImageToPhotoForder", sourcePath);
		}
	}

	public static string GetIMEI()
	{
		// Off-device this fixed string is returned unchanged, so callers receive it as if it came
		// from the device; the other getters behave the same way with their own defaults.
		string imei = "021345678120";
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			imei = androidJavaClass.CallStatic<string>("GetIMEI");
		}
		return imei;
	}

	public static int GetVersionCode()
	{
		int result = 100;
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			result = androidJavaClass.CallStatic<int>("GetVersionCode");
		}
		return result;
	}

	public static string GetVersionName()
	{
		string versionName = "1.0.0";
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			versionName = androidJavaClass.CallStatic<string>("GetVersionName");
		}
		return versionName;
	}

	public static string GetPackageName()
	{
		string packageName = "com.my.unitygame";
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			packageName = androidJavaClass.CallStatic<string>("GetPackageName");
		}
		return packageName;
	}

	public static bool IsOpenNetWork()
	{
		// Off-device the network is reported as available, so online-only paths still run in the
		// editor.
		bool result = true;
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			result = androidJavaClass.CallStatic<bool>("IsOpenNetWork");
		}
		return result;
	}

	public static void PlayVibrator()
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("PlayVibrator");
		}
	}

	public static void ShowParentsMail()
	{
		// Only the Google build opens this screen; the other build and the editor do nothing.
		if (FrameworkInit.instance.isGoogleVersion && isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("ShowParentsMail");
		}
	}

	public static void ShowShare()
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("ShowShare");
		}
	}

	public static void SendEmail(string filePath)
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("SendEmail", filePath);
		}
	}

	public static void ShowRate()
	{
		if (FrameworkInit.instance.isGoogleVersion && isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("ShowRate");
		}
	}

	public static void StatisticsCustomEvent(string eventId)
	{
		// This single-argument overload is sent in both builds, unlike the dictionary overloads
		// below, which skip the Google build.
		if (!isPhonePlatform())
		{
			return;
		}
		// Native failures are logged and not rethrown, so a failing analytics call does not
		// interrupt the caller.
		try
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("StatisticsCustomEvent", eventId);
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.Log("e " + ex);
		}
	}

	public static void StatisticsCustomEvent(string eventId, Dictionary<string, string> dictionary)
	{
		// Sends nothing when the dictionary is null, in the Google build, or off-device; dicToMap
		// turns the pairs into a java.util.HashMap for the Java call.
		if (!FrameworkInit.instance.isGoogleVersion && dictionary != null && isPhonePlatform())
		{
			try
			{
				AndroidJavaObject androidJavaObject = dicToMap(dictionary);
				AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
				androidJavaClass.CallStatic("StatisticsCustomEvent", eventId, androidJavaObject);
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.Log("e " + ex);
			}
		}
	}

	public static void StatisticsCustomEvent(string eventId, Dictionary<string, string> dictionary, int value)
	{
		if (!FrameworkInit.instance.isGoogleVersion && dictionary != null && isPhonePlatform())
		{
			try
			{
				AndroidJavaObject androidJavaObject = dicToMap(dictionary);
				AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
				// The int value is passed as a third Java argument; every CustomEvent helper below
				// sends 0.
				androidJavaClass.CallStatic("StatisticsCustomEvent", eventId, androidJavaObject, value);
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.Log("e " + ex);
			}
		}
	}

	public static void StatisticsStartLevel(string level)
	{
		if (!isPhonePlatform())
		{
			return;
		}
		try
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("StatisticsStartLevel", level);
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.Log("e " + ex);
		}
	}

	public static void StatisticsFinishLevel(string level)
	{
		if (!isPhonePlatform())
		{
			return;
		}
		try
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("StatisticsFinishLevel", level);
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.Log("e " + ex);
		}
	}

	public static void StatisticsFailLevel(string level)
	{
		if (!isPhonePlatform())
		{
			return;
		}
		try
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("StatisticsFailLevel", level);
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.Log("e " + ex);
		}
	}

	public static void onPlayerlevel(int level)
	{
		if (!FrameworkInit.instance.isGoogleVersion && isPhonePlatform())
		{
			try
			{
				AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
				androidJavaClass.CallStatic("onPlayerlevel", level);
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.Log("e " + ex);
			}
		}
	}

	public static void onPay(double _money, string _productId, double _coins, int _number = 1)
	{
		if (!FrameworkInit.instance.isGoogleVersion && isPhonePlatform())
		{
			try
			{
				AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
				// Java receives money, productId, number, coins in that order, which differs from
				// this method's parameter order; keep both in step when changing either.
				androidJavaClass.CallStatic("onPay", _money, _productId, _number, _coins);
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.Log("e " + ex);
			}
		}
	}

	public static void SetHomeInsterstitial(bool bHomeShow)
	{
		// Only the Google build forwards this flag to the native side.
		if (FrameworkInit.instance.isGoogleVersion && isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("SetHomeInsterstitial", bHomeShow);
		}
	}

	public static bool HasInterstitial(string eventType)
	{
		// Off-device, HasInterstitial and HasRewardAd report no ad, while HasBanner, HasVideo and
		// HasNative report one, so editor flows differ by ad type.
		bool result = false;
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			result = androidJavaClass.CallStatic<bool>("HasInterstitial", eventType);
		}
		return result;
	}

	public static void ShowInterstitial(string eventType, bool isAwardeAd = false)
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("ShowInterstitial", eventType, isAwardeAd);
		}
	}

	public static void ShowOpenInterstitial()
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("ShowOpenInterstitial");
		}
	}

	public static bool HasBanner()
	{
		bool result = true;
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			result = androidJavaClass.CallStatic<bool>("HasBanner");
		}
		return result;
	}

	public static void ShowBannerAtTop()
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("ShowBannerAtTop");
		}
	}

	public static void ShowBannerAtBottom()
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("ShowBannerAtBottom");
		}
	}

	public static void HideBanner()
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("HideBanner");
		}
	}

	public static bool HasVideo(string eventType)
	{
		bool result = true;
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			result = androidJavaClass.CallStatic<bool>("HasVideo", eventType);
		}
		return result;
	}

	public static void ShowVideo(string eventType, bool isAwardeAd = false)
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("ShowVideo", eventType, isAwardeAd);
		}
	}

	public static void ShowInterstitialVideoAD(string eventType)
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("ShowInterstitialVideoAD", eventType);
		}
	}

	public static void cleanFinishWatchVideo()
	{
		// Assigning null removes every subscriber at once; this is allowed only inside the
		// declaring class.
		TRPlatform.FinishWatchVideo = null;
	}

	public static bool HasRewardAd(string eventType)
	{
		bool result = false;
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			result = androidJavaClass.CallStatic<bool>("HasRewardAd", eventType);
		}
		return result;
	}

	public static void ShowRewardAd(string eventType)
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("ShowRewardAd", eventType);
		}
	}

	public static bool HasOffer()
	{
		// Outside the Google build offers are never available; in the Google build the editor
		// reports true and a device asks Java. HasMore, HasIcon and HasGift follow the same
		// pattern.
		if (!FrameworkInit.instance.isGoogleVersion)
		{
			return false;
		}
		bool result = true;
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			result = androidJavaClass.CallStatic<bool>("HasOffer");
		}
		return result;
	}

	public static void ShowOffer()
	{
		if (FrameworkInit.instance.isGoogleVersion && isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("ShowOffer");
		}
	}

	public static bool HasMore()
	{
		if (!FrameworkInit.instance.isGoogleVersion)
		{
			return false;
		}
		bool result = true;
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			result = androidJavaClass.CallStatic<bool>("HasMore");
		}
		return result;
	}

	public static void ShowMore()
	{
		if (FrameworkInit.instance.isGoogleVersion && isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("ShowMore");
		}
	}

	public static bool HasIcon()
	{
		if (!FrameworkInit.instance.isGoogleVersion)
		{
			return false;
		}
		bool result = true;
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			result = androidJavaClass.CallStatic<bool>("HasIcon");
		}
		return result;
	}

	public static void ShowIcon(int width, int height, int x, int y)
	{
		if (FrameworkInit.instance.isGoogleVersion && isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("ShowIcon", width, height, x, y);
		}
	}

	public static void HideIcon()
	{
		if (FrameworkInit.instance.isGoogleVersion && isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("HideIcon");
		}
	}

	public static bool HasGift()
	{
		if (!FrameworkInit.instance.isGoogleVersion)
		{
			return false;
		}
		bool result = true;
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			result = androidJavaClass.CallStatic<bool>("HasGift");
		}
		return result;
	}

	public static void ShowGift()
	{
		if (FrameworkInit.instance.isGoogleVersion && isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("ShowGift");
		}
	}

	public static bool HasNative(string eventType)
	{
		bool result = true;
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			result = androidJavaClass.CallStatic<bool>("HasNative", eventType);
		}
		return result;
	}

	public static void ShowNative(string eventType, int width, int height, int x, int y)
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			// Java receives x, y, width, height, which is a different order from this method's
			// parameters.
			androidJavaClass.CallStatic("ShowNative", eventType, x, y, width, height);
		}
	}

	public static void HideNative()
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("HideNative");
		}
	}

	public static void StartCustomNativeAd()
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("StartCustomNativeAd");
		}
	}

	public static void ShowExitDialog()
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("ShowExitDialog");
		}
	}

	public static void useCDKey(string cdkey)
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			// The Java method called here is named useRedemoTionCode, not useCDKey.
			androidJavaClass.CallStatic("useRedemoTionCode", cdkey);
		}
	}

	public static void PurchaseItem(string sku)
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("PurchaseItem", sku);
		}
	}

	public static void PurchaseRestore()
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("PurchaseRestore");
		}
	}

	/// <summary>
	/// An instance method, unlike the static API, so it is reached only through a TRPlatform
	/// component, while the event it raises is static and shared.
	/// </summary>
	public void onPurchaseItemComplete(string info)
	{
		// Expects an integer, a comma and then text: for "2,coins_100", obj is 2 and arg is
		// "coins_100". Without a comma, IndexOf gives -1 and Substring throws; a non-numeric
		// prefix makes int.Parse throw; any later commas stay in arg.
		int num = info.IndexOf(",");
		int obj = int.Parse(info.Substring(0, num));
		string arg = info.Substring(num + 1);
		if (TRPlatform.PurchaseItemComplete != null)
		{
			TRPlatform.PurchaseItemComplete(obj, arg);
		}
	}

	public void onSave()
	{
		// Saves game data first and then sign data, both in one native-triggered call.
		GameBean.saveAll();
		ActivitySignManager.saveSignData();
	}

	public void onFinishWatchVideo(string info)
	{
		if (TRPlatform.FinishWatchVideo != null)
		{
			TRPlatform.FinishWatchVideo();
		}
		// Cleared after invoking so a handler fires for one video only; handlers added during the
		// invocation are removed as well.
		cleanFinishWatchVideo();
	}

	public void onFinishWatchGift(string info)
	{
		if (TRPlatform.FinishWatchGift != null)
		{
			TRPlatform.FinishWatchGift();
		}
	}

	public void onFinishOffer(string info)
	{
		// info must be a plain integer such as "50"; anything else makes int.Parse throw before
		// any subscriber is called.
		int coins = int.Parse(info);
		if (TRPlatform.FinishOffer != null)
		{
			TRPlatform.FinishOffer(coins);
		}
	}

	public static void PurchaseInit(string skus)
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("PurchaseInit", skus);
		}
	}

	public static void skipQQChat()
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("skipQQChat", "100000001");
		}
	}

	public static void callTel()
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("callTel");
		}
	}

	public static void sendEmailTo()
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("sendEmailTo");
		}
	}

	public static AndroidJavaObject dicToMap(Dictionary<string, string> dictionary)
	{
		if (isPhonePlatform())
		{
			// Returns null off-device or for a null dictionary; the StatisticsCustomEvent
			// overloads already skip null dictionaries before calling.
			if (dictionary == null)
			{
				return null;
			}
			AndroidJavaObject androidJavaObject = new AndroidJavaObject("java.util.HashMap");
			foreach (KeyValuePair<string, string> item in dictionary)
			{
				// C# dictionary keys are unique, so each put adds a separate HashMap entry; the
				// value put returns is discarded.
				androidJavaObject.Call<string>("put", new object[2]
				{
					item.Key,
					item.Value
				});
			}
			return androidJavaObject;
		}
		return null;
	}

	public static void CustomEventLevelSuccess(string levelName, int star, int lastMan, int complete = 0)
	{
		// Example: levelName "L5", star 3, lastMan 2, complete 1 gives level_star
		// "L5_star_3_complete_1", level_man "L5_man_2" and level_completetimes "L5_complete_1".
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("level_star", levelName + "_star_" + star + "_complete_" + complete);
		dictionary.Add("level_man", levelName + "_man_" + lastMan);
		dictionary.Add("level_completetimes", levelName + "_complete_" + complete);
		// A level counts as an activity level only when its name contains "dw" and
		// ActivityMananger.isOpenActivity is 1; otherwise it is reported under the normal event.
		if (ActivityMananger.isOpenActivity == 1 && levelName.Contains("dw"))
		{
			UnityEngine.Debug.Log("活动成功打点");
			StatisticsCustomEvent("dw_level_success", dictionary, 0);
		}
		else
		{
			UnityEngine.Debug.Log("正常成功打点");
			StatisticsCustomEvent("level_success", dictionary, 0);
		}
	}

	public static void CustomEventLevelFail(string levelName, int lastMan, int percent)
	{
		string bucket = string.Empty;
		// Buckets include their upper bound: 20 goes to "0_20", 21 to "21_40" and 55 to "41_60".
		// Negative values fall in "0_20"; above 100 the bucket stays empty and the key becomes
		// "level_complete_".
		if (percent <= 20)
		{
			bucket = "0_20";
		}
		else if (percent <= 40)
		{
			bucket = "21_40";
		}
		else if (percent <= 60)
		{
			bucket = "41_60";
		}
		else if (percent <= 80)
		{
			bucket = "61_80";
		}
		else if (percent <= 100)
		{
			bucket = "81_100";
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("level_man", levelName + "_man_" + lastMan);
		// The bucket goes in the key and the exact percent in the value, for example key
		// "level_complete_41_60" with value "L5_complete_55".
		dictionary.Add("level_complete_" + bucket, levelName + "_complete_" + percent);
		if (ActivityMananger.isOpenActivity == 1 && levelName.Contains("dw"))
		{
			UnityEngine.Debug.Log("活动失败打点");
			StatisticsCustomEvent("dw_level_fail", dictionary, 0);
		}
		else
		{
			UnityEngine.Debug.Log("正常失败打点");
			StatisticsCustomEvent("level_fail", dictionary, 0);
		}
	}

	public static void CustomEventPopup(EventId id, EventKey key)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		// Single entry whose key is id's ToString and whose value is key's ToString.
		dictionary.Add(id.ToString(), key.ToString());
		StatisticsCustomEvent("popup_game", dictionary, 0);
	}

	public static void CustomEventChallengeTime(TimeSpan time)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		// TotalHours is truncated to int, so spans over a day keep counting hours: 1 day 2 h 5 min
		// 9 s gives "26:05:09".
		dictionary.Add("time", ((int)time.TotalHours).ToString("00") + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00"));
		StatisticsCustomEvent("challengeActivity_time", dictionary, 0);
	}

	public static void openWeChat()
	{
		// Returns at once in the Google build; on a device it logs the miniprogram event before
		// calling openWX.
		if (FrameworkInit.instance.isGoogleVersion)
		{
			return;
		}
		string appId = "YOUR_WECHAT_APP_ID";
		string miniProgramId = "YOUR_MINI_PROGRAM_ID";
		if (isPhonePlatform())
		{
			StatisticsCustomEvent("miniprogram");
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("openWX", appId, miniProgramId);
		}
	}

	public static bool getSwichState(string swichType)
	{
		// getSwichState and swichState both report true in the Google build and off-device; on a
		// device they call different Java methods, getSwichState and switchState.
		if (FrameworkInit.instance.isGoogleVersion)
		{
			return true;
		}
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			return androidJavaClass.CallStatic<bool>("getSwichState", swichType);
		}
		return true;
	}

	public static bool swichState(string swichType)
	{
		if (FrameworkInit.instance.isGoogleVersion)
		{
			return true;
		}
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			return androidJavaClass.CallStatic<bool>("switchState", swichType);
		}
		return true;
	}

	public static bool showAdTip()
	{
		if (FrameworkInit.instance.isGoogleVersion)
		{
			return true;
		}
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			return androidJavaClass.CallStatic<bool>("showAdTip");
		}
		return true;
	}

	public static void GotoMarket()
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("GotoMarket");
		}
	}

	public static void CheckPay()
	{
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("checkPay");
		}
	}

	public static void ShowCannotPay()
	{
		if (!FrameworkInit.instance.isGoogleVersion && isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("ShowCannotPay");
		}
	}

	public static void ShowStartCustomNativeAd()
	{
		// Calls the same Java method as StartCustomNativeAd, but only in the non-Google build;
		// StartCustomNativeAd has no build check.
		if (!FrameworkInit.instance.isGoogleVersion && isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			androidJavaClass.CallStatic("StartCustomNativeAd");
		}
	}

	public static float getPayAmount()
	{
		float result = 0f;
		// In the Google build result is set to 0, but the method continues, so on a device the
		// Java value is still returned; getNoADPayAmount instead returns 0 at once.
		if (FrameworkInit.instance.isGoogleVersion)
		{
			result = 0f;
		}
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			result = androidJavaClass.CallStatic<float>("getPayAmount");
		}
		return result;
	}

	public static float getNoADPayAmount()
	{
		float result = 0f;
		if (FrameworkInit.instance.isGoogleVersion)
		{
			return 0f;
		}
		if (isPhonePlatform())
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
			result = androidJavaClass.CallStatic<float>("getNoADPayAmount");
		}
		return result;
	}
}
