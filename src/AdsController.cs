/*
 * Manages the game's ads as a single persistent instance. On first Awake it creates named
 * placements, then downloads a JSON config that assigns each placement an ordered list of ad
 * networks; on timeout or error it uses fixed backup entries instead. Either path then loads scene
 * 1. ShowAd, ShowVideo and ShowBanner pick the first network from a placement and call that
 * network's controller. The Next methods step to the following network in the same placement when
 * one cannot show.
 */
using System;
using System.Collections;
using UnityEngine;
using Prime31;

public class AdsController : MonoBehaviour {
	
	/// <summary>
	/// currentInterstitial is set by ShowAd(placement) and read by ShowNextAd, so fallback always
	/// continues from the placement shown last.
	/// </summary>
	public static AdPlacement main_menu, pause_menu, become_active, game_over, currentInterstitial;
	/// <summary>
	/// videoPlacement is per instance; ShowVideo and ShowNextVideoAd both reset currentVideo to it
	/// before asking for a network.
	/// </summary>
	AdPlacement videoPlacement, currentVideo;
	/// <summary>
	/// Banner placements reuse the interstitial names, so decodeBanner reads the same top-level
	/// JSON key but takes its "banners" object.
	/// </summary>
	public static AdPlacement main_menu_banner, pause_menu_banner, become_active_banner, game_over_banner;
	public static AdPlacement currentBanner;
	public static AdsController instance;
	/// <summary>
	/// Gates loadGame; it is set true only at the end of a successful decode or by SetBackupAds.
	/// </summary>
	bool downloaded;
	string jsonString;
	/// <summary>
	/// decodeAd reads only "priority" and "showtimes" from each network entry; the "ad_id" in the
	/// sample below is not read here.
	/// </summary>
	static readonly string url = "http://api.adserver.example/ads/com_example_megaplanesair/android.json";
	
	/* Json Sample
	{"main_menu":{"interstitials":{"admob":{"priority":0, "ad_id":"ca-app-pub-123", "showtimes":-1, "use_showtimes":true}, "chartboost":{"priority":2, "ad_id":"*", "showtimes":2}}}}
	 * */
	// Use this for initialization
	void Awake () {
		// The first instance survives scene loads and builds the placements; any later copy
		// destroys its own GameObject, so the static placements are created once and downloaded
		// once.
		if (instance == null) {
			DontDestroyOnLoad (gameObject);
			instance = this;
					
			main_menu = new AdPlacement ();
			main_menu.name = "main_menu";
			
			pause_menu = new AdPlacement ();
			pause_menu.name = "pause_menu";
			
			game_over = new AdPlacement ();
			game_over.name = "game_over";
			
			become_active = new AdPlacement ();
			become_active.name = "become_active";
			
			videoPlacement = new AdPlacement ();
			videoPlacement.name = "video";
			
			main_menu_banner = new AdPlacement ();
			main_menu_banner.name = "main_menu";
			
			pause_menu_banner = new AdPlacement ();
			pause_menu_banner.name = "pause_menu";
			
			become_active_banner = new AdPlacement ();
			become_active_banner.name = "become_active";
			
			game_over_banner = new AdPlacement ();
			game_over_banner.name = "game_over";
			
			// Started only after every placement exists, because both decodeJson and SetBackupAds
			// write into them.
			StartCoroutine ("DownloadJson");
		} else {
			Destroy(this.gameObject);
		}
	}

	
	void Start () 
	{

		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void ShowAd (AdPlacement placement) {
		// Purchased ad removal or the placement's frequency check ends the call early, and
		// currentInterstitial then keeps its previous value.
		if(GameManager.instance.removeAds)
			return;
		
		if(!placement.IsFrequencyToShow())
			return;
		
		currentInterstitial = placement;
		string ad = currentInterstitial.GetAd ();
		ShowAd (ad);
	}
	
	void ShowAd (string ad) {	
		
		// An empty name shows nothing, and so does a name that matches none of the branches below.
		if (ad == string.Empty)
			return;
		
		print ("TraceAds ShowAd: " + ad);
		if (ad ==  "chartboost") {
			Chartboost.showInterstitial("None");
		} else if (ad == "admob") {
			AdMobController.instance.ShowAd ();
		} else if (ad == "heyzap") {
			HeyZapController.instance.ShowAd();
		} else if (ad == "playhaven") {
			PlayHavenController.instance.ShowAd();
		}
		
		
	}
	
	public void ShowNextAd (string ad) {
		// currentInterstitial must already be set by ShowAd(placement), since the next network is
		// taken from that placement's list.
		string nextAd = currentInterstitial.getNextAd (ad);
		print ("TraceAds error showing " + ad + ". ShowNextAd: " + nextAd);
		print ("AdManager: " + ad + " Not available. Getting next ad: " + nextAd);
		ShowAd (nextAd);
	}
	
	public bool ShowVideo () {
		                                                            
		currentVideo = videoPlacement;                   
		string ad = currentVideo.GetAd ();
		return ShowVideo (ad);
	
	}
	
	/// <summary>
	/// Each branch tries its network and, on false, asks the placement for the network after it and
	/// recurses. The chain ends with true when a network shows, or with false when the name matches
	/// none of the six. Example: "vungle" fails, getNextAd("vungle") yields "adcolony", and if that
	/// shows, true is returned up the chain.
	/// </summary>
	bool ShowVideo (string ad) {
		
		print ("TraceAds ShowVideo: " + ad);
		
		if (ad ==  "chartboost") {
			if(ChartboostController.instance.ShowVideo()) {
				return true;
			}
			
			return ShowNextVideoAd("chartboost");
			
		} else if (ad ==  "heyzap") {
			if(HeyZapController.instance.ShowVideo()) {
				return true;
			}
			
			return ShowNextVideoAd("heyzap");
			
		} else if (ad ==  "tapjoy") {
			if(TapJoyController.instance.ShowVideoAd()) {
				return true;
			}
			
			return ShowNextVideoAd("tapjoy");
			
		} else if (ad ==  "unityads") {
			if(UnityAdsController.instance.ShowVideoAd()) {
				return true;
			}
			
			return ShowNextVideoAd("unityads");
			
		} else if (ad ==  "vungle") {
			if(VungleController.instance.ShowVideoAd()) {
				return true;
			}
			
			return ShowNextVideoAd("vungle");
			
		} else if (ad ==  "adcolony") {
			if(AdColonyController.instance.ShowVideoAd()) {
				return true;
			}
			
			return ShowNextVideoAd("adcolony");
			
		}
		
		return false;
		
	}
	
	public bool ShowNextVideoAd (string ad){
		currentVideo = videoPlacement;
		string nextAd = currentVideo.getNextAd (ad);
		print ("TraceAds error showing " + ad + ". ShowNextVideo: " + nextAd);
		print ("AdManager Video: " + ad + " Not available. Getting next ad: " + nextAd);
		return ShowVideo (nextAd);
	}
	
	public void ShowBanner (AdPlacement placement) {
		if(GameManager.instance.removeAds)
			return;
		if (!placement.IsFrequencyToShow())
			return;
		
		currentBanner = placement;
		string ad = currentBanner.GetAd ();
		ShowBanner (ad);
	}
	
	void ShowBanner (string ad) {
		
		
		// Only "admob" shows a banner; any other name does nothing.
		if (ad ==  "admob") {
			AdMobController.instance.ShowBanner ();
		} 
		
	}
	
	IEnumerator DownloadJson () {
		WWW www = new WWW(url);
		
		float elapsedTime = 0.0f;
		// Polls once per frame and adds up frame times. At 30 fps the 10 second limit is about 300
		// frames, after which backups are set and the response is never read.
		while (!www.isDone) {
			elapsedTime += Time.deltaTime;
			if (elapsedTime >= 10.0f) {
				SetBackupAds();
				yield break;
			}
			yield return null;
		}
		
		jsonString = www.text;
		
		// A finished request that has error text also falls back; only a response with no error is
		// decoded.
		if(!string.IsNullOrEmpty(www.error)) {
			Debug.Log ( www.error );
			SetBackupAds();
		} else {
			print ("Downloading json Done");
			print (jsonString);
			
			decodeJson ();
			
			// decodeJson has already started loadGame. That coroutine's first step sees false and
			// yields, so scene 1 loads on a later frame.
			downloaded = true;
		}
		
		
	} 
	
	void decodeJson () {
		JSONObject result = new JSONObject (jsonString);
		
		decodeInterstitial(result, main_menu);
		decodeInterstitial(result, pause_menu);
		decodeInterstitial(result, become_active);
		decodeInterstitial(result, game_over);
		// videos is null when "video" is absent. decodeAd and the use_showtimes line check for
		// this, so the video placement then gets no entries from JSON.
		JSONObject videos = result.GetField ("video");
	
		decodeAd("tapjoy", videos, videoPlacement);
		decodeAd("adcolony", videos, videoPlacement);
		decodeAd("vungle", videos, videoPlacement);
		decodeAd("unityads", videos, videoPlacement);
		decodeAd("chartboost", videos, videoPlacement);
		decodeAd("heyzap", videos, videoPlacement);
		
		// For video, use_showtimes sits directly on the "video" object, while interstitials and
		// banners keep it inside their sub-object.
		videoPlacement.use_showtimes = videos != null && videos.HasField ("use_showtimes") && videos.GetField ("use_showtimes").b;
		
		videoPlacement.SortAds ();
		
		decodeBanner (result, main_menu_banner);
		decodeBanner (result, pause_menu_banner);
		decodeBanner (result, become_active_banner);
		decodeBanner (result, game_over_banner);
		
		
		StartCoroutine("loadGame");
		
	}
	
	void decodeInterstitial(JSONObject j, AdPlacement placement) {
		// A missing placement key and a missing "interstitials" object both give a single admob
		// entry with showtimes 2 and priority 0.
		if(!j.HasField (placement.name)) {
			placement.SetAd ("admob",2,0);
			placement.SortAds ();
			return;
		}
		
		if(!j.GetField (placement.name).HasField("interstitials")) {
			placement.SetAd ("admob",2,0);
			placement.SortAds ();
			return;
		}
		
		JSONObject inters = j.GetField (placement.name).GetField("interstitials");
		
		decodeAd("chartboost", inters, placement);
		decodeAd("admob", inters, placement);
		decodeAd("heyzap", inters, placement);
		decodeAd("playhaven", inters, placement);
		
		// JSON numbers are cast to int, which truncates toward zero. A missing frequency gives 0,
		// and a missing use_showtimes gives false.
		placement.frequency = inters.HasField ("frequency") ? (int) inters.GetField("frequency").n : 0;
		placement.use_showtimes = inters.HasField ("use_showtimes") && inters.GetField ("use_showtimes").b;
		
		placement.SortAds ();
		
	}
	
	void decodeBanner (JSONObject j, AdPlacement placement) {
		
		if(!j.HasField (placement.name)) {
			placement.SetAd ("admob",2,0);
			placement.SortAds ();
			return;
		}
		
		if(!j.GetField (placement.name).HasField("banners")) {
			placement.SetAd ("admob",2,0);
			placement.SortAds ();
			return;
		}
		
		JSONObject banners = j.GetField (placement.name).GetField("banners");
		
		// Banners read only the admob entry from the "banners" object.
		decodeAd("admob", banners, placement);
		
		placement.frequency = banners.HasField ("frequency") ? (int) banners.GetField("frequency").n : 0;
		placement.use_showtimes = banners.HasField ("use_showtimes") && banners.GetField ("use_showtimes").b;
		
		placement.SortAds ();
		
	}
			
	void decodeAd (string adname, JSONObject json, AdPlacement place) {
		// Absent and null entries are skipped. An existing entry must contain both "showtimes" and
		// "priority". Entries with priority 0 or less are not added, so
		// {"priority":2,"showtimes":-1} becomes SetAd(name, -1, 2) while priority 0 is dropped.
		if(json != null && json.HasField (adname) && !json.GetField (adname).IsNull) {
			int showtimes = (int) json.GetField (adname).GetField("showtimes").n;
			int priority = (int) json.GetField (adname).GetField ("priority").n;
			
			if(priority > 0) {
				place.SetAd (adname, showtimes, priority);
			}
		}
		
	}
	
	/// <summary>
	/// Logs a JSON tree depth-first. Objects log each key before descending into its value, arrays
	/// descend without keys, and leaves log their value.
	/// </summary>
	void accessData(JSONObject obj){
		switch(obj.type){
		case JSONObject.Type.OBJECT:
			for(int i = 0; i < obj.list.Count; i++){
				string key = obj.keys[i];
				JSONObject j = obj.list[i];
				Debug.Log(key);
				accessData(j);
			}
			break;
		case JSONObject.Type.ARRAY:
			foreach(JSONObject j in obj.list){
				accessData(j);
			}
			break;
		case JSONObject.Type.STRING:
			Debug.Log(obj.str);
			break;
		case JSONObject.Type.NUMBER:
			Debug.Log(obj.n);
			break;
		case JSONObject.Type.BOOL:
			Debug.Log(obj.b);
			break;
		case JSONObject.Type.NULL:
			Debug.Log("NULL");
			break;
		}
	}

	IEnumerator loadGame () {
		
		// Waits frame by frame for the flag. LoadLevel(1) loads the scene at build index 1, and
		// this object persists through it.
		while(!downloaded) //your JSON isn't downloaded
		{
			yield return null;
		}
		
		Application.LoadLevel (1);
	}
	
	void SetBackupAds () {
		// Each backup entry uses showtimes 2 and priority 0, the same values decodeInterstitial
		// uses when a key is missing.
		main_menu.SetAd("admob", 2, 0);
		main_menu.SortAds ();
		
		pause_menu.SetAd("admob", 2, 0);
		pause_menu.SortAds ();
		
		become_active.SetAd("admob", 2, 0);
		become_active.SortAds ();
		
		videoPlacement.SetAd("chartboost", 2, 0);
		videoPlacement.SortAds ();
		
		// The flag is set before loadGame starts, so its first step loads scene 1 without
		// yielding.
		downloaded = true;
		
		StartCoroutine("loadGame");
	}
}
