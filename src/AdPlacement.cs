using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One screen's ad networks by priority, with how often and how many times they may show.
/// </summary>
public class AdPlacement
{
	class Ad
	{
		public string name;
		public int showtimes;
		public int priority;
		public int shown;
	}

	public string name;
	public int frequency;
	public bool use_showtimes;
	List<Ad> ads = new List<Ad>();
	int requests;

	/// <summary>
	/// Adds the network, or replaces the one of that name.
	/// </summary>
	public void SetAd(string adName, int showtimes, int priority)
	{
		ads.RemoveAll(a => a.name == adName);
		ads.Add(new Ad { name = adName, showtimes = showtimes, priority = priority });
	}

	/// <summary>
	/// Orders the networks by priority, 1 first; equal ones keep their order.
	/// </summary>
	public void SortAds()
	{
		ads = ads.OrderBy(a => a.priority).ToList();
	}

	public string GetAd()
	{
		return NextAd(0);
	}

	/// <summary>
	/// The first network after the failed one that may still show; it never wraps, so a chain ends.
	/// </summary>
	public string getNextAd(string failed)
	{
		int index = ads.FindIndex(a => a.name == failed);
		return index < 0 ? string.Empty : NextAd(index + 1);
	}

	/// <summary>
	/// With use_showtimes, a network shows at most its showtimes here; -1 means no limit.
	/// </summary>
	string NextAd(int start)
	{
		for(int i = start; i < ads.Count; i++)
		{
			Ad ad = ads[i];
			if(!use_showtimes || ad.showtimes < 0 || ad.shown < ad.showtimes)
			{
				ad.shown++;
				return ad.name;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Counts the requests and says yes on every frequency-th; 0 or 1 means every time.
	/// </summary>
	public bool IsFrequencyToShow()
	{
		requests++;
		return frequency <= 1 || requests % frequency == 0;
	}
}
