// Stand-in for the Google Mobile Ads SDK (play-services-ads 19.4): its Java classes, registered by JNI name with the
// in-process Java side of stubs/Mono.Android. Call GoogleMobileAdsSdk.Install() once before using the binding.
// An ad unit loads unless it is empty (error 1, invalid request) or FailLoads set an error code for it; a show of a
// loaded ad grants the reward that SetReward set for its ad unit (none if none was set).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Java.Interop;

namespace GoogleMobileAds
{
	public static partial class GoogleMobileAdsSdk
	{
		const string G = "com/google/android/gms/ads/";
		const string GA = "com/google/ads/";
		const string S = "com/google/android/gms/internal/ads/StandIn";
		const string RewardSig = "(L" + G + "rewarded/RewardItem;)V";

		static readonly ConcurrentDictionary<string, (string Type, int Amount)> Rewards = new ConcurrentDictionary<string, (string, int)>();
		static readonly ConcurrentDictionary<string, int> Errors = new ConcurrentDictionary<string, int>();
		static readonly ConcurrentDictionary<string, (string Currency, int Precision)> PaidValues = new ConcurrentDictionary<string, (string, int)>();
		static readonly ConcurrentDictionary<string, object> CustomEvents = new ConcurrentDictionary<string, object>();
		static readonly object InstallLock = new object();
		static bool Installed;

		// The reward that a show of an ad of this ad unit grants.
		public static void SetReward(string adUnitId, string type, int amount) => Rewards[adUnitId] = (type, amount);

		// Loads (and initialisations) for this ad unit fail with this error code; a negative code lets them succeed again.
		public static void FailLoads(string adUnitId, int errorCode)
		{
			if (errorCode < 0)
				Errors.TryRemove(adUnitId, out _);
			else
				Errors[adUnitId] = errorCode;
		}

		// A show or impression of an ad of this ad unit reports a paid event of this currency and precision.
		public static void SetPaidValue(string adUnitId, string currencyCode, int precisionType) => PaidValues[adUnitId] = (currencyCode, precisionType);

		// The legacy custom event adapter hands interstitial requests whose server parameter is this name to this custom event.
		public static void AddCustomEvent(string name, Java.Lang.Object customEvent) => CustomEvents[name] = customEvent;

		// The user taps a loaded ad (on an asset, for native ads): its listeners hear of the click.
		public static void Click(object ad, string asset = null)
		{
			if (JavaVM.Get(JavaVM.HandleOf(ad))["click"] is Action<string> click)
				click(asset);
		}

		public static void Install()
		{
			lock (InstallLock)
			{
				if (Installed)
					return;
				InstallRewarded();
				InstallMediation();
				InstallFormats();
				Installed = true;
			}
		}

		static string Unit(JavaObject ad) => ad["unit"] as string;

		// The error code of a load for this ad unit, or -1 when it loads.
		static int ErrorFor(string adUnitId)
		{
			if (string.IsNullOrEmpty(adUnitId))
				return 1;
			return Errors.TryGetValue(adUnitId, out int code) ? code : -1;
		}

		static JavaObject RewardFor(string adUnitId)
		{
			if (adUnitId == null || !Rewards.TryGetValue(adUnitId, out (string Type, int Amount) r))
				return null;
			return JavaVM.New(S + "RewardItem", "(Ljava/lang/String;I)V", r.Type, r.Amount);
		}

		// Tells the ad's paid event listener of a paid event, if one is set for its ad unit.
		static void Paid(JavaObject ad)
		{
			if (ad["paidListener"] != null && PaidValues.TryGetValue(Unit(ad) ?? "", out (string Currency, int Precision) v))
				Call(ad["paidListener"], "onPaidEvent", "(L" + G + "AdValue;)V", JavaVM.New(G + "AdValue", "(ILjava/lang/String;)V", v.Precision, v.Currency));
		}

		static JavaObject Error(string javaClass, int code, string message = null)
		{
			JavaObject e = JavaVM.New(javaClass);
			e["code"] = code;
			e["message"] = message ?? (code == 1 ? "Invalid request" : code == 2 ? "Network error" : code == 3 ? "No fill" : "Internal error");
			return e;
		}

		static JavaObject Bundle(params (string Key, object Value)[] entries)
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			foreach ((string Key, object Value) e in entries)
				values[e.Key] = e.Value;
			return JavaVM.NewValue("android/os/Bundle", values);
		}

		// A virtual Java call (a C# override or interface implementation runs through the binding's connectors).
		static object Call(object target, string name, string signature, params object[] args)
		{
			return target == null ? null : JavaVM.CallMethod(target, name, signature, args);
		}

		// Keeps the arguments in these fields of the object (a null name skips an argument).
		static JavaMethod Keep(params string[] fields) => (self, a) =>
		{
			for (int i = 0; i < fields.Length; i++)
				if (fields[i] != null)
					self[fields[i]] = a[i];
			return null;
		};

		static JavaMethod Get(string field) => (self, a) => self[field];

		static JavaClass Define(string name, string super = "java/lang/Object", params string[] interfaces)
		{
			return JavaVM.Register(new JavaClass(name, super, interfaces));
		}

		// Methods that the SDK's abstract callback classes implement as doing nothing.
		static void Empty(JavaClass javaClass, params string[] methods)
		{
			foreach (string m in methods)
				javaClass[m] = (self, a) => null;
		}
	}
}
