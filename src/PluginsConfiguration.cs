/*
 * Holds static, read-only configuration. It maps each purchasable item to its store product ID on
 * each platform. It holds per-platform keys and IDs for the analytics, ad and social SDK
 * integrations, and it maps game modes to leaderboard IDs. Nothing here changes at runtime; other
 * code looks values up by enum key or reads the fields directly.
 */
using System.Collections.Generic;

public class PluginsConfiguration
{
	/// <summary>
	/// Seven purchasable items. Every member has an entry in both product dictionaries, so a lookup
	/// by any ShopItems value finds a product ID on either platform.
	/// </summary>
	public enum ShopItems
	{
		modeBaby,
		modeFun,
		modeKids,
		removeAds,
		protection,
		unlockLevel,
		modeAll
	}


	/// <summary>
	/// Public key for verifying Google Play in-app purchases.
	/// </summary>
	static public readonly string googleIAPKey = "YOUR_GOOGLE_IAP_PUBLIC_KEY";
	
	/// <summary>
	/// iOS product IDs are fully qualified, with the app's identifier as prefix and the item name
	/// as suffix.
	/// </summary>
	static public readonly Dictionary<ShopItems, string> shopProductsIOS = new Dictionary<ShopItems,string> 
	{
		{ShopItems.modeBaby, "com.zaltario.megaplanesair.mode_baby"},
		{ShopItems.modeFun, "com.zaltario.megaplanesair.mode_fun"},
		{ShopItems.modeKids, "com.zaltario.megaplanesair.mode_kids"},
		{ShopItems.modeAll, "com.zaltario.megaplanesair.mode_all"},
		{ShopItems.removeAds, "com.zaltario.megaplanesair.removeads"},
		{ShopItems.protection, "com.zaltario.megaplanesair.protection"},
		{ShopItems.unlockLevel, "com.zaltario.megaplanesair.unlock_level"},
	};
	
	/// <summary>
	/// Android product IDs are the bare item names; they carry the same suffixes as the iOS IDs.
	/// </summary>
	static public readonly Dictionary<ShopItems, string> shopProductsAndroid = new Dictionary<ShopItems,string> 
	{
		{ShopItems.modeBaby, "mode_baby"},
		{ShopItems.modeFun, "mode_fun"},
		{ShopItems.modeKids, "mode_kids"},
		{ShopItems.modeAll, "mode_all"},
		{ShopItems.removeAds, "removeads"},
		{ShopItems.protection, "protection"},
		{ShopItems.unlockLevel, "unlock_level"},
	};


	#region Flurry


	/// <summary>
	/// Separate Flurry analytics keys are kept for each platform, so callers choose by platform.
	/// </summary>
	static public readonly string flurryIOSKey = "YOUR_FLURRY_IOS_KEY";
	static public readonly string flurryAndroidKey = "YOUR_FLURRY_ANDROID_KEY";

	#endregion
	
	#region Vungle
	
	static public readonly string vungleIOSId = "YOUR_VUNGLE_IOS_ID";
	static public readonly string vungleAndroidId = "YOUR_VUNGLE_ANDROID_ID";
	#endregion
	
	#region Nextpeer
	static public readonly string nextpeerIOSKey = "YOUR_NEXTPEER_IOS_KEY";
	static public readonly string nextpeerAndroidKey = "YOUR_NEXTPEER_ANDROID_KEY";
	#endregion
	
	#region AdMob
	/// <summary>
	/// AdMob uses one publisher ID plus separate unit IDs per platform for banners and
	/// interstitials, matching the banner and interstitial paths in AdsController.
	/// </summary>
	static public readonly string adMobPublisherId = "YOUR_ADMOB_PUBLISHER_ID";
	static public readonly string adMobAndroidUnitId = "YOUR_ADMOB_ANDROID_UNIT_ID";
	static public readonly string adMobIOSUnitId = "YOUR_ADMOB_IOS_UNIT_ID";
	static public readonly string adMobAndroidInterstitialId = "YOUR_ADMOB_ANDROID_INTERSTITIAL_ID";
	static public readonly string adMobIOSInterstitialId = "YOUR_ADMOB_IOS_INTERSTITIAL_ID";
	#endregion
	
	#region Inmobi
	static public readonly string InMobiAppIDiOS = "YOUR_INMOBI_IOS_APP_ID";
	static public readonly string InMobiAppIDAndroid = "";
	#endregion
	
	#region Mobile Core
	static public readonly string MobileCoreDevHash = "YOUR_MOBILECORE_DEV_HASH";
	#endregion
	
	#region Supersonic
	static public readonly string SupersoniciOSAppID = "YOUR_SUPERSONIC_IOS_APP_ID";
	static public readonly string SupersonicAndroidAppID = "";
	#endregion
	
	#region AdColony
	/// <summary>
	/// AdColony takes an app version string alongside a per-platform app ID and zone ID.
	/// </summary>
	static public readonly string adColonyAppVersion = "1.0";
	static public readonly string adColonyAndroidAppId = "YOUR_ADCOLONY_ANDROID_APP_ID";
	static public readonly string adColonyAndroidZoneId = "YOUR_ADCOLONY_ANDROID_ZONE_ID";
	static public readonly string adColonyIOSAppId = "YOUR_ADCOLONY_IOS_APP_ID";
	static public readonly string adColonyIOSZoneId = "YOUR_ADCOLONY_IOS_ZONE_ID";
	#endregion
	
	#region Everyplay
	/// <summary>
	/// The Everyplay redirect URI is shared by both platforms, while the client ID and secret
	/// identify the app.
	/// </summary>
	static public readonly string everyplayRedirectURI 	= "https://m.everyplay.com/auths";
	static public readonly string everyplayClientId 		= "YOUR_EVERYPLAY_CLIENT_ID";
	static public readonly string everyplaySecret 		= "YOUR_EVERYPLAY_SECRET";
	#endregion
	
	#region TapJoy
	/// <summary>
	/// TapJoy needs an ID and secret pair for each platform.
	/// </summary>
	static public readonly string tapJoyIOSId = "YOUR_TAPJOY_IOS_ID";
	static public readonly string tapJoyIOSSecret = "YOUR_TAPJOY_IOS_SECRET";
	static public readonly string tapJoyAndroidId = "YOUR_TAPJOY_ANDROID_ID";
	static public readonly string tapJoyAndroidSecret = "YOUR_TAPJOY_ANDROID_SECRET";
	#endregion
	
	#region Chartboost
	/// <summary>
	/// Chartboost needs an app ID and a signature for each platform.
	/// </summary>
	static public readonly string chartboostIOSId = "YOUR_CHARTBOOST_IOS_ID";
	static public readonly string chartboostIOSSiganture = "YOUR_CHARTBOOST_IOS_SIGNATURE";
	static public readonly string chartboostAndroidId = "YOUR_CHARTBOOST_ANDROID_ID";
	static public readonly string chartboostAndroidSignature = "YOUR_CHARTBOOST_ANDROID_SIGNATURE";
	#endregion
	
	#region HeyZap
	static public readonly string HeyZapPublisherID = "YOUR_HEYZAP_PUBLISHER_ID";
	#endregion
	
	#region Unity Ads
	static public readonly string UnityAdsGameIDAndroid = "YOUR_UNITYADS_ANDROID_GAME_ID";
	static public readonly string UnityAdsGameIDiOS = "YOUR_UNITYADS_IOS_GAME_ID";
	#endregion
	
	#region Playhaven
	/// <summary>
	/// Playhaven needs a token and secret pair for each platform.
	/// </summary>
	static public readonly string PlayhavenandroidAppToken = "YOUR_PLAYHAVEN_ANDROID_TOKEN";
	static public readonly string PlayhavenandroidAppSecret = "YOUR_PLAYHAVEN_ANDROID_SECRET";
	static public readonly string PlayhaveniosAppToken = "YOUR_PLAYHAVEN_IOS_TOKEN";
	static public readonly string PlayhaveniosAppSecret = "YOUR_PLAYHAVEN_IOS_SECRET";
	#endregion
	
	#region LeaderBoards
	/// <summary>
	/// Four game modes map to Google Play leaderboard IDs; a mode without an entry has no
	/// leaderboard here.
	/// </summary>
	static public readonly Dictionary<GameManager.GameModes, string> googlePlayLeaderboards = new Dictionary<GameManager.GameModes, string>() {
		{GameManager.GameModes.normal, "normal"},
		{GameManager.GameModes.fun, "fun"},
		{GameManager.GameModes.kids, "kids"},
		{GameManager.GameModes.baby, "baby"}
	};
	
	/// <summary>
	/// Game Center uses the same mode-to-ID pairs as Google Play, kept as a separate dictionary so
	/// either platform's IDs can change alone.
	/// </summary>
	static public readonly Dictionary<GameManager.GameModes, string> gameCenterLeaderboards = new Dictionary<GameManager.GameModes, string>() {
		{GameManager.GameModes.normal, "normal"},
		{GameManager.GameModes.fun, "fun"},
		{GameManager.GameModes.kids, "kids"},
		{GameManager.GameModes.baby, "baby"}
	};
	#endregion


}
