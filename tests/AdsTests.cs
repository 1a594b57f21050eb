/*
 * Tests the start-up download of the ad configuration and the ad placement rules, running the
 * download through a throwaway HTTP proxy on the loopback interface. The constructor resets the
 * shared network singletons, ProxyToServer points HttpClient.DefaultProxy at a local TcpListener,
 * and Dispose stops the listener and restores the proxy it found. Launch answers every connection
 * with one fixed status and body on a worker thread, counting the requests made for the ads URL,
 * then returns Scenes.Launch's result. The assertions read the static placements on AdsController,
 * which the answer is expected to fill.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The launch reaches its configuration through a proxy on 127.0.0.1, the setting that WWW's
/// HttpClient takes; the fixed address in AdsController stays as it is.
/// </summary>
public class AdsTests : IDisposable
{
	/// <summary>
	/// main_menu has three interstitial networks at priorities 0, 1 and 2 (only chartboost has a
	/// show limit, 2), frequency 2 and use_showtimes, plus an admob banner at frequency 3; the
	/// video chain has tapjoy at priority 1 and vungle at 2.
	/// </summary>
	const string Config = "{\"main_menu\":{\"interstitials\":{\"admob\":{\"priority\":0,\"showtimes\":-1},"
		+ "\"chartboost\":{\"priority\":2,\"showtimes\":2},\"heyzap\":{\"priority\":1,\"showtimes\":-1},"
		+ "\"frequency\":2,\"use_showtimes\":true},\"banners\":{\"admob\":{\"priority\":1,\"showtimes\":-1},\"frequency\":3}},"
		+ "\"video\":{\"tapjoy\":{\"priority\":1,\"showtimes\":-1},\"vungle\":{\"priority\":2,\"showtimes\":-1}}}";
	/// <summary>
	/// These are static instances that outlive each test, so the constructor clears their hasAd and
	/// shown counts every time.
	/// </summary>
	static readonly AdNetwork[] Networks = { AdMobController.instance, HeyZapController.instance, PlayHavenController.instance,
		ChartboostController.instance, TapJoyController.instance, UnityAdsController.instance, VungleController.instance, AdColonyController.instance };
	/// <summary>
	/// DefaultProxy is process-wide, so it is saved here and restored in Dispose; otherwise later
	/// tests would send their requests to a stopped listener.
	/// </summary>
	readonly IWebProxy systemProxy = HttpClient.DefaultProxy;
	/// <summary>
	/// Port 0 lets the system pick a free port, which is known only after Start.
	/// </summary>
	readonly TcpListener server = new TcpListener(IPAddress.Loopback, 0);
	/// <summary>
	/// Incremented on the server thread and read by the test thread, hence the Interlocked call.
	/// </summary>
	int requests;

	public AdsTests()
	{
		foreach(AdNetwork network in Networks)
		{
			network.hasAd = false;
			network.shown = 0;
		}
	}

	public void Dispose()
	{
		server.Stop();
		HttpClient.DefaultProxy = systemProxy;
	}

	void ProxyToServer()
	{
		server.Start();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
	}

	/// <summary>
	/// Serves every request with this status and body, then launches.
	/// </summary>
	bool Launch(string status, string body)
	{
		ProxyToServer();
		// The loop ends when Dispose calls server.Stop: AcceptTcpClient then throws, and the catch
		// lets the thread finish without failing the test.
		new Thread(() =>
		{
			try
			{
				while(true)
				{
					using(TcpClient client = server.AcceptTcpClient())
					using(StreamReader reader = new StreamReader(client.GetStream()))
					{
						// A request sent through a proxy names the absolute URL on its first line,
						// so the full address can be matched here.
						if(reader.ReadLine().StartsWith("GET http://api.adserver.example/ads/"))
						{
							Interlocked.Increment(ref requests);
						}
						// Skips the remaining header lines up to the blank line that ends them.
						while(reader.ReadLine() != "")
						{
						}
						// Content-Length counts characters, which equals the byte count only
						// because every body used here is ASCII. Connection: close makes the
						// client open a new connection for any further request.
						byte[] answer = System.Text.Encoding.UTF8.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
						client.GetStream().Write(answer, 0, answer.Length);
					}
				}
			}
			catch(Exception)
			{
			}
		}).Start();
		return Scenes.Launch();
	}

	[Fact]
	public void Launch_LoadsLevel1WithDefaults_WithoutServerOrOnHttpError()
	{
		// No server: the proxy's port is closed.
		ProxyToServer();
		// With nothing listening on the proxy port, the download fails to connect. The expected
		// fallbacks differ by screen: admob for main_menu, an empty name for game_over.
		server.Stop();
		Assert.True(Scenes.Launch());
		Assert.Equal("admob", AdsController.main_menu.GetAd());
		Assert.Equal("", AdsController.game_over.GetAd());

		// The same launch with the server answering 500 is expected to give the same fallbacks.
		Assert.True(Launch("500 Internal Server Error", "{}"));
		Assert.Equal("admob", AdsController.pause_menu.GetAd());
		Assert.Equal("", AdsController.main_menu_banner.GetAd());
	}

	[Fact]
	public void Launch_GivesUpOnAStalledDownloadAfterTenSeconds()
	{
		// The server takes the request and never answers.
		ProxyToServer();
		// The start-up is built by hand, without Launch's worker thread, so nothing accepts: the
		// connection waits in the listener's backlog and never gets an answer.
		PlayerLoop.Clear();
		Application.loadedLevel = 0;
		new GameObject("Ads").AddComponent<AdsController>();
		// Each Frame(1) adds one second to Time.time, so eleven frames pass the ten seconds the
		// test names.
		for(int i = 0; i < 11; i++)
		{
			PlayerLoop.Frame(1);
		}
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("admob", AdsController.main_menu.GetAd());
	}

	[Fact]
	public void Launch_TakesAConfigurationWithoutVideoOrFrequency()
	{
		Assert.True(Launch("200 OK", "{\"pause_menu\":{\"interstitials\":{\"heyzap\":{\"priority\":1,\"showtimes\":-1}}}}"));
		Assert.Equal(0, AdsController.pause_menu.frequency);
		Assert.Equal("heyzap", AdsController.pause_menu.GetAd());
		Assert.False(AdsController.instance.ShowVideo());
	}

	[Fact]
	public void Launch_FillsPlacementsFromConfiguration_OnceAndKeepsOneController()
	{
		Assert.True(Launch("200 OK", Config));
		AdsController first = AdsController.instance;
		// The marker is made after the launch, so its survival shows that the frames do not wipe
		// newer objects; the second controller's object is expected to be gone and the
		// configuration fetched only once.
		GameObject marker = new GameObject("Level1Object");
		GameObject copy = new GameObject("Copy");
		copy.AddComponent<AdsController>();
		for(int i = 0; i < 10; i++)
		{
			PlayerLoop.Frame(0.02f);
		}
		Assert.True(marker != null);
		Assert.True(copy == null);
		Assert.True(first == AdsController.instance);
		Assert.Equal(1, requests);

		// admob has priority 0 and is dropped; heyzap (1) comes before chartboost (2).
		Assert.Equal(2, AdsController.main_menu.frequency);
		Assert.True(AdsController.main_menu.use_showtimes);
		Assert.Equal("heyzap", AdsController.main_menu.GetAd());
		Assert.Equal("chartboost", AdsController.main_menu.getNextAd("heyzap"));
		Assert.Equal("", AdsController.main_menu.getNextAd("chartboost"));
		Assert.Equal(3, AdsController.main_menu_banner.frequency);
		// A screen missing from the configuration falls back to admob.
		Assert.Equal("admob", AdsController.game_over.GetAd());
		Assert.Equal("admob", AdsController.game_over_banner.GetAd());
	}

	[Fact]
	public void ShowAd_HandsOnByPriority_OnItsTurn_UnlessAdsRemoved()
	{
		Launch("200 OK", Config);
		Scenes s = Scenes.BuildLevel();
		// Frequency 2: the first request is not its turn; on the second nobody has an ad and the
		// chain ends.
		AdsController.instance.ShowAd(AdsController.main_menu);
		AdsController.instance.ShowAd(AdsController.main_menu);
		// heyzap comes ahead of chartboost but has no ad. Call 3 is off turn and shows nothing;
		// call 4 is on turn and hands on to chartboost.
		ChartboostController.instance.hasAd = true;
		AdsController.instance.ShowAd(AdsController.main_menu);
		Assert.Equal(0, ChartboostController.instance.shown);
		AdsController.instance.ShowAd(AdsController.main_menu);
		Assert.Equal(1, ChartboostController.instance.shown);

		// With ads removed, neither the off-turn call nor the on-turn call shows anything.
		s.game.removeAds = true;
		AdsController.instance.ShowAd(AdsController.main_menu);
		AdsController.instance.ShowAd(AdsController.main_menu);
		Assert.Equal(1, ChartboostController.instance.shown);
	}

	[Fact]
	public void ShowVideo_IsTrueOnlyWhenSomeNetworkInTheChainHasOne()
	{
		Launch("200 OK", Config);
		Assert.False(AdsController.instance.ShowVideo());
		// tapjoy (priority 1) is tried before vungle (2); only vungle has an ad, so the request
		// passes on and vungle shows once.
		VungleController.instance.hasAd = true;
		Assert.True(AdsController.instance.ShowVideo());
		Assert.Equal(1, VungleController.instance.shown);
	}

	[Fact]
	public void ShowBanner_ShowsAdMob_UnlessAdsRemoved()
	{
		Launch("200 OK", Config);
		Scenes s = Scenes.BuildLevel();
		AdMobController.instance.hasAd = true;
		AdsController.instance.ShowBanner(AdsController.game_over_banner);
		Assert.Equal(1, AdMobController.instance.shown);
		s.game.removeAds = true;
		AdsController.instance.ShowBanner(AdsController.game_over_banner);
		Assert.Equal(1, AdMobController.instance.shown);
	}

	[Fact]
	public void AdPlacement_OrdersLimitsAndPaces()
	{
		AdPlacement p = new AdPlacement();
		// The second argument is the show limit and the third is the priority; the expected order
		// a(2), b(3), c(3) follows from this. -1 means no limit.
		p.SetAd("a", 1, 2);
		p.SetAd("b", -1, 3);
		p.SetAd("c", 5, 1);
		p.SetAd("c", 1, 3);
		p.SortAds();
		// Replaced c now sits after b at equal priority; without use_showtimes nothing runs out.
		Assert.Equal("a", p.GetAd());
		Assert.Equal("a", p.GetAd());
		Assert.Equal("b", p.getNextAd("a"));
		Assert.Equal("c", p.getNextAd("b"));
		Assert.Equal("", p.getNextAd("c"));
		Assert.Equal("", p.getNextAd("unknown"));

		// a and c have used their one show; b has no limit.
		p.use_showtimes = true;
		Assert.Equal("b", p.GetAd());
		Assert.Equal("b", p.GetAd());
		Assert.Equal("", p.getNextAd("b"));

		// The expectations match a count of every call, this one included, with a turn whenever
		// the count is a multiple of frequency: frequency 0 always shows, and with 3, calls 2, 3
		// and 4 give false, true, false.
		Assert.True(p.IsFrequencyToShow());
		p.frequency = 3;
		Assert.False(p.IsFrequencyToShow());
		Assert.True(p.IsFrequencyToShow());
		Assert.False(p.IsFrequencyToShow());
	}
}
