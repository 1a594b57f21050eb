// Stand-in for the ad networks' plug-ins (Prime31's Chartboost and the eight ad controllers).
// No ad can be loaded here, so a network has one only when a test's own line gives it one.
using UnityEngine;

/// <summary>
/// One network's ads: an interstitial with no ad hands back to AdsController, as a failure
/// callback would; a video or banner says whether it showed.
/// </summary>
public class AdNetwork
{
	public bool hasAd;
	public int shown;
	readonly string network;

	protected AdNetwork(string network)
	{
		this.network = network;
	}

	protected bool Show()
	{
		if(hasAd)
		{
			shown++;
		}
		return hasAd;
	}

	protected void ShowOrHandOn()
	{
		if(!Show())
		{
			AdsController.instance.ShowNextAd(network);
		}
	}
}

public class AdMobController : AdNetwork
{
	public static readonly AdMobController instance = new AdMobController();

	AdMobController() : base("admob")
	{
	}

	public void ShowAd()
	{
		ShowOrHandOn();
	}

	public void ShowBanner()
	{
		Show();
	}
}

public class HeyZapController : AdNetwork
{
	public static readonly HeyZapController instance = new HeyZapController();

	HeyZapController() : base("heyzap")
	{
	}

	public void ShowAd()
	{
		ShowOrHandOn();
	}

	public bool ShowVideo()
	{
		return Show();
	}
}

public class PlayHavenController : AdNetwork
{
	public static readonly PlayHavenController instance = new PlayHavenController();

	PlayHavenController() : base("playhaven")
	{
	}

	public void ShowAd()
	{
		ShowOrHandOn();
	}
}

/// <summary>
/// Chartboost's videos; its interstitials go through Prime31.Chartboost.
/// </summary>
public class ChartboostController : AdNetwork
{
	public static readonly ChartboostController instance = new ChartboostController();

	ChartboostController() : base("chartboost")
	{
	}

	public bool ShowVideo()
	{
		return Show();
	}

	internal void ShowInterstitial()
	{
		ShowOrHandOn();
	}
}

public class VideoNetwork : AdNetwork
{
	protected VideoNetwork(string network) : base(network)
	{
	}

	public bool ShowVideoAd()
	{
		return Show();
	}
}

public class TapJoyController : VideoNetwork
{
	public static readonly TapJoyController instance = new TapJoyController();

	TapJoyController() : base("tapjoy")
	{
	}
}

public class UnityAdsController : VideoNetwork
{
	public static readonly UnityAdsController instance = new UnityAdsController();

	UnityAdsController() : base("unityads")
	{
	}
}

public class VungleController : VideoNetwork
{
	public static readonly VungleController instance = new VungleController();

	VungleController() : base("vungle")
	{
	}
}

public class AdColonyController : VideoNetwork
{
	public static readonly AdColonyController instance = new AdColonyController();

	AdColonyController() : base("adcolony")
	{
	}
}

namespace Prime31
{
	public static class Chartboost
	{
		public static void showInterstitial(string location)
		{
			ChartboostController.instance.ShowInterstitial();
		}
	}
}
