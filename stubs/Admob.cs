// A plain stand-in for the AdMob interstitial ad plug-in, which can't be had here: ads are
// registered by name and showing one writes a line.
using System;
using System.Collections.Generic;

namespace com.microeyes.admob {
	/// <summary>
	/// Makes and keeps the ads.
	/// </summary>
	public static class AdmobManager {
		internal static Dictionary<string, object> ads = new Dictionary<string, object>();
		/// <summary>A new interstitial ad under that name.</summary>
		public static InterstitialAd PrepareInterstitialAd(string name) { return new InterstitialAd { name = name }; }
		/// <summary>The ad created under that name, else null.</summary>
		public static T Get<T>(string name) where T : class { return ads.TryGetValue(name, out var ad) ? ad as T : null; }
	}

	/// <summary>
	/// A full-screen ad.
	/// </summary>
	public class InterstitialAd {
		internal string name;
		bool loaded;
		/// <summary>The ad unit it shows.</summary>
		public string AdUnitId;
		/// <summary>Registers the ad under its name.</summary>
		public void Create() { AdmobManager.ads[name] = this; }
		/// <summary>Fetches the ad.</summary>
		public void Load() { loaded = true; }
		/// <summary>Shows the ad.</summary>
		public void Show() { Console.WriteLine(loaded ? "Ad " + name + " shows (" + AdUnitId + ")" : "Ad " + name + " has not loaded"); }
	}
}
