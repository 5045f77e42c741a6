// Stand-in for the Google Mobile Ads SDK's mediation: AbstractAdViewAdapter/AdUrlAdapter (rewarded video), the Adapter
// base class with the SDK's callbacks for it, and the legacy custom event adapter (banner and interstitial listeners).
using System;
using System.Collections.Generic;
using Android.Content;
using Java.Interop;

namespace GoogleMobileAds
{
	public static partial class GoogleMobileAdsSdk
	{
		const string VideoAdapter = G + "reward/mediation/MediationRewardedVideoAdAdapter";
		const string Legacy = GA + "mediation/";

		// The SDK's mediation of one ad through an adapter written against the binding (a subclass of Adapter): it
		// initialises the adapter and asks it for an ad of the format; the callbacks it hands over record what the
		// adapter reports ("initialized", "loaded", "opened", "reward coins 5", ...), returned in order.
		public static List<string> LoadMediatedAd(Java.Lang.Object adapter, Context context, string adUnitId, string format = "Rewarded")
		{
			List<string> events = new List<string>();
			JavaObject configuration = JavaVM.New(G + "mediation/MediationConfiguration");
			configuration["unit"] = adUnitId;
			configuration["format"] = format;
			JavaObject initialized = JavaVM.New(S + "InitializationCompleteCallback");
			initialized["events"] = events;
			JavaVM.CallMethod(adapter, "initialize", "(Landroid/content/Context;L" + G + "mediation/InitializationCompleteCallback;Ljava/util/List;)V",
				context, initialized, JavaVM.NewValue("java/util/ArrayList", new List<object> { configuration }));
			if (!events.Contains("initialized"))
				return events;
			string kind = format == "RewardedInterstitial" ? "Rewarded" : format;
			JavaObject request = JavaVM.New(G + "mediation/Mediation" + kind + "AdConfiguration");
			request["unit"] = adUnitId;
			request["context"] = context;
			JavaObject loaded = JavaVM.New(S + "MediationAdLoadCallback");
			loaded["events"] = events;
			JavaVM.CallMethod(adapter, "load" + format + "Ad", "(L" + G + "mediation/Mediation" + kind + "AdConfiguration;L" + G + "mediation/MediationAdLoadCallback;)V",
				request, loaded);
			return events;
		}

		static void InstallMediation()
		{
			// The rewarded video adapter: the ad unit is the id passed to initialize.
			JavaClass video = Define(GA + "mediation/AbstractAdViewAdapter", "java/lang/Object", VideoAdapter, G + "mediation/OnImmersiveModeUpdatedListener");
			video["initialize.(Landroid/content/Context;L" + G + "mediation/MediationAdRequest;Ljava/lang/String;L" + G + "reward/mediation/MediationRewardedVideoAdListener;Landroid/os/Bundle;Landroid/os/Bundle;)V"] = (self, a) =>
			{
				Keep("context", null, "unit", "listener")(self, a);
				int code = ErrorFor(Unit(self));
				self["initialized"] = code < 0;
				return code >= 0 ? Tell(self, "onInitializationFailed", code) : Tell(self, "onInitializationSucceeded");
			};
			video["isInitialized.()Z"] = Get("initialized");
			video["loadAd.(L" + G + "mediation/MediationAdRequest;Landroid/os/Bundle;Landroid/os/Bundle;)V"] = (self, a) =>
			{
				self["extras"] = Call(self, "zza", "(Landroid/os/Bundle;Landroid/os/Bundle;)Landroid/os/Bundle;", a[1], a[2]);
				int code = self["initialized"] is true ? ErrorFor(Unit(self)) : 0;
				self["loaded"] = code < 0;
				if (code >= 0)
					return Tell(self, "onAdFailedToLoad", code);
				self["click"] = (Action<string>)(asset =>
				{
					Tell(self, "onAdClicked");
					Tell(self, "onAdLeftApplication");
				});
				return Tell(self, "onAdLoaded");
			};
			video["showVideo.()V"] = (self, a) =>
			{
				if (!(self["loaded"] is true) || self["paused"] is true)
					return null;
				self["loaded"] = false;
				Tell(self, "onAdOpened");
				Tell(self, "onVideoStarted");
				JavaObject reward = RewardFor(Unit(self));
				if (reward != null)
					Tell(self, "onRewarded", reward);
				Tell(self, "onVideoCompleted");
				return Tell(self, "onAdClosed");
			};
			video["onPause.()V"] = (self, a) => self["paused"] = true;
			video["onResume.()V"] = (self, a) => self["paused"] = false;
			video["onDestroy.()V"] = (self, a) => self["initialized"] = self["loaded"] = self["listener"] = null;
			video["onImmersiveModeUpdated.(Z)V"] = Keep("immersive");
			video["getAdUnitId.(Landroid/os/Bundle;)Ljava/lang/String;"] = Get("unit");
			JavaClass url = Define(GA + "mediation/AdUrlAdapter", video.Name);
			url["zza.(Landroid/os/Bundle;Landroid/os/Bundle;)Landroid/os/Bundle;"] = (self, a) =>
			{
				JavaObject extras = Bundle(("ad_unit_id", Unit(self)));
				foreach (object given in a)
					if (given is JavaObject b && b.Value is Dictionary<string, object> values)
						foreach (KeyValuePair<string, object> e in values)
							((Dictionary<string, object>)extras.Value)[e.Key] = e.Value;
				return extras;
			};

			// The Adapter base class: formats that the adapter does not load fail.
			JavaClass adapter = Define(G + "mediation/Adapter", "java/lang/Object", G + "mediation/MediationExtrasReceiver");
			foreach (string f in new[] { "Banner", "Interstitial", "Native", "Rewarded", "RewardedInterstitial" })
			{
				string kind = f == "RewardedInterstitial" ? "Rewarded" : f;
				adapter["load" + f + "Ad.(L" + G + "mediation/Mediation" + kind + "AdConfiguration;L" + G + "mediation/MediationAdLoadCallback;)V"] = (self, a) =>
					Call(a[1], "onFailure", "(Ljava/lang/String;)V", self.Class.Name.Replace('/', '.') + " does not load " + f + " ads");
			}
			JavaClass initialized = Define(S + "InitializationCompleteCallback", "java/lang/Object", G + "mediation/InitializationCompleteCallback");
			initialized["onInitializationSucceeded.()V"] = Record("initialized");
			initialized["onInitializationFailed.(Ljava/lang/String;)V"] = Record("initialization failed:");
			JavaClass loaded = Define(S + "MediationAdLoadCallback", "java/lang/Object", G + "mediation/MediationAdLoadCallback");
			loaded["onSuccess.(Ljava/lang/Object;)Ljava/lang/Object;"] = (self, a) =>
			{
				Record("loaded")(self, new object[0]);
				JavaObject callback = JavaVM.New(S + "MediationRewardedAdCallback");
				callback["events"] = self["events"];
				return callback;
			};
			loaded["onFailure.(Ljava/lang/String;)V"] = Record("load failed:");
			JavaClass rewarded = Define(S + "MediationRewardedAdCallback", "java/lang/Object", G + "mediation/MediationRewardedAdCallback", G + "mediation/MediationAdCallback");
			foreach (string m in new[] { "onAdOpened", "onAdClosed", "onVideoStart", "onVideoComplete", "reportAdClicked", "reportAdImpression" })
				rewarded[m + ".()V"] = Record(m);
			rewarded["onAdFailedToShow.(Ljava/lang/String;)V"] = Record("failed to show:");
			rewarded["onAdFailedToShow.(L" + G + "AdError;)V"] = (self, a) => Record("failed to show:")(self, new[] { Call(a[0], "getMessage", "()Ljava/lang/String;") });
			rewarded["onUserEarnedReward." + RewardSig] = (self, a) =>
				Record("reward")(self, new[] { Call(a[0], "getType", "()Ljava/lang/String;") + " " + Call(a[0], "getAmount", "()I") });

			// The legacy custom event adapter; its server parameter names the ad unit, or a custom event added with AddCustomEvent.
			JavaClass custom = Define(Legacy + "customevent/CustomEventAdapter", "java/lang/Object", Legacy + "MediationBannerAdapter", Legacy + "MediationInterstitialAdapter");
			custom["requestBannerAd.(L" + Legacy + "MediationBannerListener;Landroid/app/Activity;L" + Legacy + "MediationServerParameters;L" + GA + "AdSize;L" + Legacy + "MediationAdRequest;L" + Legacy + "NetworkExtras;)V"] = (self, a) =>
			{
				string sig = "(L" + Legacy + "MediationBannerAdapter;)V";
				int code = ErrorFor(a[2] as string);
				if (code >= 0)
					return Call(a[0], "onFailedToReceiveAd", "(L" + Legacy + "MediationBannerAdapter;L" + GA + "AdRequest$ErrorCode;)V", self, ErrorCode(code));
				self["click"] = (Action<string>)(asset =>
				{
					foreach (string m in new[] { "onClick", "onPresentScreen", "onLeaveApplication", "onDismissScreen" })
						Call(a[0], m, sig, self);
				});
				return Call(a[0], "onReceivedAd", sig, self);
			};
			string interstitialSig = "(L" + Legacy + "MediationInterstitialAdapter;)V";
			custom["requestInterstitialAd.(L" + Legacy + "MediationInterstitialListener;Landroid/app/Activity;L" + Legacy + "MediationServerParameters;L" + Legacy + "MediationAdRequest;L" + Legacy + "NetworkExtras;)V"] = (self, a) =>
			{
				self["listener"] = a[0];
				if (a[2] is string name && CustomEvents.TryGetValue(name, out object customEvent))
				{
					self["event"] = customEvent;
					JavaObject forward = JavaVM.New(S + "CustomEventInterstitialListener");
					forward["adapter"] = self;
					forward["listener"] = a[0];
					return Call(customEvent, "requestInterstitialAd", "(L" + Legacy + "customevent/CustomEventInterstitialListener;Landroid/app/Activity;Ljava/lang/String;Ljava/lang/String;L" + Legacy + "MediationAdRequest;Ljava/lang/Object;)V",
						forward, a[1], name, name, a[3], null);
				}
				int code = ErrorFor(a[2] as string);
				self["loaded"] = code < 0;
				if (code >= 0)
					return Call(a[0], "onFailedToReceiveAd", "(L" + Legacy + "MediationInterstitialAdapter;L" + GA + "AdRequest$ErrorCode;)V", self, ErrorCode(code));
				return Call(a[0], "onReceivedAd", interstitialSig, self);
			};
			custom["showInterstitial.()V"] = (self, a) =>
			{
				if (self["event"] != null)
					return Call(self["event"], "showInterstitial", "()V");
				if (!(self["loaded"] is true))
					return null;
				self["loaded"] = false;
				Call(self["listener"], "onPresentScreen", interstitialSig, self);
				return Call(self["listener"], "onDismissScreen", interstitialSig, self);
			};
			custom["destroy.()V"] = (self, a) => self["event"] = self["listener"] = null;
			JavaClass forwarder = Define(S + "CustomEventInterstitialListener", "java/lang/Object", Legacy + "customevent/CustomEventInterstitialListener", Legacy + "customevent/CustomEventListener");
			foreach (string m in new[] { "onReceivedAd", "onPresentScreen", "onDismissScreen", "onLeaveApplication" })
				forwarder[m + ".()V"] = (self, a) => Call(self["listener"], m, interstitialSig, self["adapter"]);
			forwarder["onFailedToReceiveAd.()V"] = (self, a) =>
				Call(self["listener"], "onFailedToReceiveAd", "(L" + Legacy + "MediationInterstitialAdapter;L" + GA + "AdRequest$ErrorCode;)V", self["adapter"], ErrorCode(3));
		}

		// A call of the rewarded video adapter's listener, the adapter first.
		static object Tell(JavaObject adapter, string method, params object[] more)
		{
			string sig = "(L" + VideoAdapter + ";" + (more.Length == 0 ? "" : more[0] is int ? "I" : "L" + G + "reward/RewardItem;") + ")V";
			object[] args = new object[more.Length + 1];
			args[0] = adapter;
			more.CopyTo(args, 1);
			return Call(adapter["listener"], method, sig, args);
		}

		static JavaMethod Record(string what) => (self, a) =>
		{
			List<string> events = (List<string>)self["events"];
			lock (events)
				events.Add(a.Length == 0 ? what : what + " " + a[0]);
			return null;
		};

		static JavaObject ErrorCode(int code)
		{
			return JavaVM.NewValue(GA + "AdRequest$ErrorCode", code == 1 ? "INVALID_REQUEST" : code == 2 ? "NETWORK_ERROR" : code == 3 ? "NO_FILL" : "INTERNAL_ERROR");
		}
	}
}
