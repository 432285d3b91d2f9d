/*
 * Holds global settings that other scripts read: the edition flag, version text, store links,
 * per-platform credential sets, the lite episode count and the player data file path. The two link
 * getters choose by running platform, and the credential getter chooses by platform and by
 * isLiteVersion.
 */
using UnityEngine;

public static class ConstantsManager {
	/// <summary>
	/// Static and writable, so changing it at run time changes what getPlaytomicCredentials returns
	/// and what activateOnLite picks on its next Start.
	/// </summary>
	public static bool isLiteVersion = true;
	public static string gameVersion = "1.0";
	
	public static string androidFullGameURL = "market://details?id=com.ralririo.balanceme";
	public static string iosFullGameURL = "http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=578961098&mt=8";
	public static string androidFreeGameURL = "market://details?id=com.ralririo.balancemelite";
	public static string iosFreeGameURL = "http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=578963847&mt=8";
	
	public static myPlaytomicCredentials testPlaytomicCred = new myPlaytomicCredentials( 0, "YOUR_TEST_PLAYTOMIC_GUID", "YOUR_TEST_PLAYTOMIC_API_KEY");
	public static myPlaytomicCredentials fullDroidPlaytomicCred = new myPlaytomicCredentials( 0, "YOUR_FULL_ANDROID_PLAYTOMIC_GUID", "YOUR_FULL_ANDROID_PLAYTOMIC_API_KEY");
	public static myPlaytomicCredentials liteDroidPlaytomicCred = new myPlaytomicCredentials( 0, "YOUR_LITE_ANDROID_PLAYTOMIC_GUID", "YOUR_LITE_ANDROID_PLAYTOMIC_API_KEY");
	public static myPlaytomicCredentials fullIosPlaytomicCred = new myPlaytomicCredentials( 0, "YOUR_FULL_IOS_PLAYTOMIC_GUID", "YOUR_FULL_IOS_PLAYTOMIC_API_KEY");
	public static myPlaytomicCredentials liteIosPlaytomicCred = new myPlaytomicCredentials( 0, "YOUR_LITE_IOS_PLAYTOMIC_GUID", "YOUR_LITE_IOS_PLAYTOMIC_API_KEY");
	
	//episod and levels properties
	public static int nbEpisodeInLiteVersion = 1;
	
	//file path
	public static string playerDataFilePath = Application.persistentDataPath+"/playerData.xml";
	
	/// <summary>
	/// Only the iPhone player gets the iOS link; every other platform, the editor included, gets
	/// the Android link.
	/// </summary>
	public static string GetFullGameUrl()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return iosFullGameURL;
		}
		// in all other case
		return androidFullGameURL;
	}
	
	public static string GetLiteGameUrl()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return iosFreeGameURL;
		}
		// in all other case
		return androidFreeGameURL;
	}
	
    
	/// <summary>
	/// On Android or the iPhone player, isLiteVersion picks the lite or full set; for example,
	/// Android with the flag true returns liteDroidPlaytomicCred. Any other platform gets
	/// testPlaytomicCred whatever the flag.
	/// </summary>
	public static myPlaytomicCredentials getPlaytomicCredentials()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if(isLiteVersion)
			{
				return liteDroidPlaytomicCred;
			}
			else
			{
				return fullDroidPlaytomicCred;
			}

		}
	
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(isLiteVersion)
			{
				return liteIosPlaytomicCred;
			}
			else
			{
				return fullIosPlaytomicCred;
			}
		}
	
		// in all other case
		return testPlaytomicCred;
	}
}


/// <summary>
/// Holds the values the constructor sets, but the fields stay public and writable.
/// </summary>
public class myPlaytomicCredentials
{
	public int gameID;
	public string guid;
	public string apiKey;
	public myPlaytomicCredentials(int _gameID, string _guid, string _apiKey)
	{
		this.gameID = _gameID;
		this.guid = _guid;
		this.apiKey = _apiKey;
	}
}
