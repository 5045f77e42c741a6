#pragma warning disable CS0618 // the legacy custom event interfaces are marked obsolete
using System.Collections.Generic;
using Android.App;
using Android.Gms.Ads.DoubleClick;
using Android.Gms.Ads.Formats;
using Android.Gms.Ads.Mediation;
using Android.Runtime;
using Google.Ads;
using Google.Ads.Mediation;
using Google.Ads.Mediation.CustomEvent;
using GoogleMobileAds;
using Java.Interop;
using Xunit;

namespace Tests.Ads001
{
	// Job 6: the listener interfaces that Java hands to C#, called by the SDK stand-in (their owners are on the Java side).
	public class JavaListenerTests
	{
		const string G = "com/google/android/gms/ads/";
		readonly List<string> MyEvents = new List<string>();
		readonly Activity MyActivity = new Activity();

		public JavaListenerTests()
		{
			GoogleMobileAdsSdk.Install();
		}

		[Fact]
		public void TheMediationBannerListenerRaisesItsEvents()
		{
			IMediationBannerListenerImplementor MyListener = new IMediationBannerListenerImplementor(this);
			MyListener.OnReceivedAdHandler += (s, e) => MyEvents.Add("received");
			MyListener.OnFailedToReceiveAdHandler += (s, e) => MyEvents.Add("failed " + e.ErrorCode);
			MyListener.OnClickHandler += (s, e) => MyEvents.Add("click");
			MyListener.OnPresentScreenHandler += (s, e) => MyEvents.Add("present");
			MyListener.OnLeaveApplicationHandler += (s, e) => MyEvents.Add("leave");
			MyListener.OnDismissScreenHandler += (s, e) => MyEvents.Add("dismiss");
			JavaObject MyAdapter = JavaVM.New("com/google/ads/mediation/customevent/CustomEventAdapter");
			string MySig = "(Lcom/google/ads/mediation/MediationBannerListener;Landroid/app/Activity;Lcom/google/ads/mediation/MediationServerParameters;Lcom/google/ads/AdSize;Lcom/google/ads/mediation/MediationAdRequest;Lcom/google/ads/mediation/NetworkExtras;)V";
			GoogleMobileAdsSdk.FailLoads("banner-nofill", 3);

			JavaVM.CallMethod(MyAdapter, "requestBannerAd", MySig, MyListener, MyActivity, "banner-nofill", null, null, null);
			JavaVM.CallMethod(MyAdapter, "requestBannerAd", MySig, MyListener, MyActivity, "banner", null, null, null);
			GoogleMobileAdsSdk.Click(MyAdapter);

			Assert.Equal(new[] { "failed NO_FILL", "received", "click", "present", "leave", "dismiss" }, MyEvents);
		}

		[Fact]
		public void TheMediationInterstitialAdapterCallsTheCSharpListener()
		{
			IMediationInterstitialAdapter MyAdapter = Java.Lang.Object.GetObject<IMediationInterstitialAdapter>(JavaVM.New("com/google/ads/mediation/customevent/CustomEventAdapter").Handle, JniHandleOwnership.DoNotTransfer);

			MyAdapter.RequestInterstitialAd(new InterstitialListener(MyEvents), MyActivity, new Java.Lang.String("interstitial"), null, null);
			MyAdapter.ShowInterstitial();
			MyAdapter.Destroy();

			Assert.Equal(new[] { "received", "present", "dismiss" }, MyEvents);
		}

		[Fact]
		public void ACustomEventInterstitialTalksToTheInterstitialListenerThroughItsOwnListener()
		{
			GoogleMobileAdsSdk.AddCustomEvent("csharp-custom-event", new CustomInterstitial());
			IMediationInterstitialAdapter MyAdapter = Java.Lang.Object.GetObject<IMediationInterstitialAdapter>(JavaVM.New("com/google/ads/mediation/customevent/CustomEventAdapter").Handle, JniHandleOwnership.DoNotTransfer);

			MyAdapter.RequestInterstitialAd(new InterstitialListener(MyEvents), MyActivity, new Java.Lang.String("csharp-custom-event"), null, null);
			MyAdapter.ShowInterstitial();

			Assert.Equal(new[] { "received", "present", "leave", "dismiss" }, MyEvents);
		}

		[Fact]
		public void ANativeCustomTemplateAdArrivesAndReportsClicks()
		{
			INativeCustomTemplateAdOnCustomTemplateAdLoadedListenerImplementor MyLoaded = new INativeCustomTemplateAdOnCustomTemplateAdLoadedListenerImplementor(this);
			INativeCustomTemplateAdOnCustomClickListenerImplementor MyClicks = new INativeCustomTemplateAdOnCustomClickListenerImplementor(this);
			INativeCustomTemplateAd MyAd = null;
			MyLoaded.Handler += (s, e) => MyAd = e.P0;
			MyClicks.Handler += (s, e) => MyEvents.Add("clicked " + e.P1 + (e.P0 == MyAd ? " on the ad" : ""));

			LoadNative("native-template", "forCustomTemplateAd", "(Ljava/lang/String;L" + G + "formats/NativeCustomTemplateAd$OnCustomTemplateAdLoadedListener;L" + G + "formats/NativeCustomTemplateAd$OnCustomClickListener;)L" + G + "AdLoader$Builder;", "10063170", MyLoaded, MyClicks);
			GoogleMobileAdsSdk.Click(MyAd, "Caption");

			Assert.Equal("Caption of 10063170 for native-template", MyAd.GetText("Caption"));
			Assert.Equal(new[] { "clicked Caption on the ad" }, MyEvents);
		}

		[Fact]
		public void ANativeContentAdArrivesThroughItsLoadedListener()
		{
			NativeContentAd.IOnContentAdLoadedListenerImplementor MyLoaded = new NativeContentAd.IOnContentAdLoadedListenerImplementor(this);
			NativeContentAd MyAd = null;
			MyLoaded.Handler += (s, e) => MyAd = e.Ad;

			LoadNative("native-content", "forContentAd", "(L" + G + "formats/NativeContentAd$OnContentAdLoadedListener;)L" + G + "AdLoader$Builder;", MyLoaded);

			Assert.Equal("Headline of native-content", MyAd.Headline);
		}

		[Fact]
		public void AUnifiedNativeAdArrivesAndReportsClicksMutesAndPaidEvents()
		{
			UnifiedNativeAd.IOnUnifiedNativeAdLoadedListenerImplementor MyLoaded = new UnifiedNativeAd.IOnUnifiedNativeAdLoadedListenerImplementor(this);
			UnifiedNativeAd MyAd = null;
			MyLoaded.Handler += (s, e) => MyAd = e.P0;

			LoadNative("native-unified", "forUnifiedNativeAd", "(L" + G + "formats/UnifiedNativeAd$OnUnifiedNativeAdLoadedListener;)L" + G + "AdLoader$Builder;", MyLoaded);
			MyAd.UnconfirmedClickReceived += (s, e) => MyEvents.Add("unconfirmed click " + e.P0);
			MyAd.UnconfirmedClickCancelled += (s, e) => MyEvents.Add("cancelled");
			MyAd.MuteThisAdEvent += (s, e) => MyEvents.Add("muted");
			MyAd.PaidEvent += (s, e) => MyEvents.Add("paid " + e.P0.CurrencyCode);
			GoogleMobileAdsSdk.SetPaidValue("native-unified", "USD", 1);
			GoogleMobileAdsSdk.Click(MyAd, "Headline");
			MyAd.CancelUnconfirmedClick();
			MyAd.RecordImpression(null);
			MyAd.MuteThisAd(null);

			Assert.Equal("Headline of native-unified", MyAd.Headline);
			Assert.Equal(new[] { "unconfirmed click Headline", "cancelled", "paid USD", "muted" }, MyEvents);
		}

		[Fact]
		public void ACustomRenderedAdArrivesThroughItsLoadedListener()
		{
			IOnCustomRenderedAdLoadedListenerImplementor MyLoaded = new IOnCustomRenderedAdLoadedListenerImplementor(this);
			ICustomRenderedAd MyAd = null;
			MyLoaded.Handler += (s, e) => MyAd = e.P0;
			JavaObject MyView = JavaVM.New(G + "doubleclick/PublisherAdView", "(Landroid/content/Context;)V", MyActivity);
			JavaVM.CallMethod(MyView, "setAdUnitId", "(Ljava/lang/String;)V", "/6499/example/rendered");
			JavaVM.CallMethod(MyView, "setOnCustomRenderedAdLoadedListener", "(L" + G + "doubleclick/OnCustomRenderedAdLoadedListener;)V", MyLoaded);

			JavaVM.CallMethod(MyView, "loadAd", "(L" + G + "doubleclick/PublisherAdRequest;)V", JavaVM.New(G + "doubleclick/PublisherAdRequest"));
			MyAd.OnAdRendered(null);
			MyAd.RecordImpression();

			Assert.Equal("https://pubads.g.doubleclick.net/6499/example/rendered", MyAd.BaseUrl);
			Assert.Contains("/6499/example/rendered", MyAd.Content);
			Assert.Equal(1, JavaVM.Get(MyAd.Handle)["impressions"]);
		}

		[Fact]
		public void ANativeMediationAdRequestAnswersWhatWasAskedFor()
		{
			INativeMediationAdRequest MyRequest = Java.Lang.Object.GetObject<INativeMediationAdRequest>(JavaVM.New("com/google/android/gms/internal/ads/StandInNativeMediationAdRequest", "(Ljava/lang/String;F)V", "unified,appinstall", 0f).Handle, JniHandleOwnership.DoNotTransfer);

			Assert.True(MyRequest.IsUnifiedNativeAdRequested);
			Assert.True(MyRequest.IsAppInstallAdRequested);
			Assert.False(MyRequest.IsContentAdRequested);
			Assert.True(MyRequest.IsAdMuted);
			Assert.Equal(0f, MyRequest.AdVolume);
		}

		[Fact]
		public void NetworkExtrasFromJavaWrapAsTheInterface()
		{
			JavaObject MyExtras = JavaVM.New(G + "mediation/admob/AdMobExtras", "(Landroid/os/Bundle;)V", new Android.OS.Bundle());

			INetworkExtras MyWrapped = Java.Lang.Object.GetObject<INetworkExtras>(MyExtras.Handle, JniHandleOwnership.DoNotTransfer);

			Assert.Equal(MyExtras.Handle, MyWrapped.Handle);
		}

		[Fact]
		public void TheImmersiveModeListenerRaisesItsEvent()
		{
			IOnImmersiveModeUpdatedListenerImplementor MyListener = new IOnImmersiveModeUpdatedListenerImplementor(this);
			MyListener.Handler += (s, e) => MyEvents.Add("immersive " + e.P0);

			JavaVM.CallMethod(MyListener, "onImmersiveModeUpdated", "(Z)V", true);

			Assert.Equal(new[] { "immersive True" }, MyEvents);
		}

		[Fact]
		public void TheContextChangedListenerRaisesItsEvent()
		{
			IOnContextChangedListenerImplementor MyListener = new IOnContextChangedListenerImplementor(this);
			MyListener.Handler += (s, e) => MyEvents.Add(e.P0 == MyActivity ? "context changed to the activity" : "context changed");

			JavaVM.CallMethod(MyListener, "onContextChanged", "(Landroid/content/Context;)V", MyActivity);

			Assert.Equal(new[] { "context changed to the activity" }, MyEvents);
		}

		[Fact]
		public void JavaCallsACSharpMediationAdCallback()
		{
			AdCallback MyCallback = new AdCallback(MyEvents);

			foreach (string MyMethod in new[] { "onAdOpened", "reportAdImpression", "reportAdClicked", "onAdClosed" })
				JavaVM.CallMethod(MyCallback, MyMethod, "()V");

			Assert.Equal(new[] { "opened", "impression", "clicked", "closed" }, MyEvents);
		}

		void LoadNative(string adUnitId, string method, string signature, params object[] listeners)
		{
			JavaObject MyBuilder = JavaVM.New(G + "AdLoader$Builder", "(Landroid/content/Context;Ljava/lang/String;)V", MyActivity, adUnitId);
			JavaVM.CallMethod(MyBuilder, method, signature, listeners);
			object MyLoader = JavaVM.CallMethod(MyBuilder, "build", "()L" + G + "AdLoader;");
			JavaVM.CallMethod(MyLoader, "loadAd", "(L" + G + "AdRequest;)V", JavaVM.New(G + "AdRequest"));
		}

		sealed class InterstitialListener : Java.Lang.Object, IMediationInterstitialListener
		{
			readonly List<string> MyEvents;

			public InterstitialListener(List<string> events)
			{
				MyEvents = events;
			}

			public void OnReceivedAd(IMediationInterstitialAdapter adapter) => MyEvents.Add("received");

			public void OnFailedToReceiveAd(IMediationInterstitialAdapter adapter, AdRequest.ErrorCode errorCode) => MyEvents.Add("failed " + errorCode);

			public void OnPresentScreen(IMediationInterstitialAdapter adapter) => MyEvents.Add("present");

			public void OnLeaveApplication(IMediationInterstitialAdapter adapter) => MyEvents.Add("leave");

			public void OnDismissScreen(IMediationInterstitialAdapter adapter) => MyEvents.Add("dismiss");
		}

		sealed class AdCallback : Java.Lang.Object, IMediationAdCallback
		{
			readonly List<string> MyEvents;

			public AdCallback(List<string> events)
			{
				MyEvents = events;
			}

			public void OnAdOpened() => MyEvents.Add("opened");

			public void ReportAdImpression() => MyEvents.Add("impression");

			public void ReportAdClicked() => MyEvents.Add("clicked");

			public void OnAdClosed() => MyEvents.Add("closed");
		}

		sealed class CustomInterstitial : Java.Lang.Object, ICustomEventInterstitial
		{
			ICustomEventInterstitialListener MyListener;

			public void RequestInterstitialAd(ICustomEventInterstitialListener listener, Activity activity, string label, string serverParameter, MediationAdRequest request, Java.Lang.Object extras)
			{
				MyListener = listener;
				MyListener.OnReceivedAd();
			}

			public void ShowInterstitial()
			{
				MyListener.OnPresentScreen();
				MyListener.OnLeaveApplication();
				MyListener.OnDismissScreen();
			}
		}
	}
}
