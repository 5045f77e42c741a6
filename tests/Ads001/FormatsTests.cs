using System.Collections.Generic;
using Android.App;
using Android.Gms.Ads;
using Android.Gms.Ads.Query;
using GoogleMobileAds;
using Java.Interop;
using Xunit;
using ModuleDescriptor = Com.Google.Android.Gms.Dynamite.Descriptors.Com.Google.Android.Gms.Ads.Dynamite.ModuleDescriptor;

namespace Tests.Ads001
{
	// Job 5: VideoOptions and its Builder, NativeExpressAdView, QueryInfo with AdInfo, ModuleDescriptor.
	public class FormatsTests
	{
		public FormatsTests()
		{
			GoogleMobileAdsSdk.Install();
		}

		[Fact]
		public void TheVideoOptionsBuilderKeepsItsFlags()
		{
			VideoOptions.Builder MyBuilder = new VideoOptions.Builder();

			VideoOptions MyOptions = MyBuilder.SetStartMuted(true).SetClickToExpandRequested(true).Build();

			Assert.Same(MyBuilder, MyBuilder.SetCustomControlsRequested(false));
			Assert.True(MyOptions.StartMuted);
			Assert.True(MyOptions.ClickToExpandRequested);
			Assert.False(MyOptions.CustomControlsRequested);
		}

		[Fact]
		public void ANativeExpressAdViewLoadsWhenItHasAnAdUnitAndASize()
		{
			NativeExpressAdView MyView = new NativeExpressAdView(new Activity());
			ViewListener MyListener = new ViewListener();
			MyView.AdListener = MyListener;
			MyView.AdUnitId = "express-unit";
			MyView.VideoOptions = new VideoOptions.Builder().SetStartMuted(true).Build();

			MyView.LoadAd(new AdRequest.Builder().Build());
			MyView.AdSize = new AdSize(320, 150);
			MyView.LoadAd(new AdRequest.Builder().Build());
			GoogleMobileAdsSdk.Click(MyView);
			MyView.Pause();
			MyView.Resume();
			MyView.Destroy();

			Assert.Equal(new[] { "failed 1", "loaded", "impression", "clicked", "opened", "left application", "closed" }, MyListener.MyEvents);
			Assert.Equal(150, MyView.AdSize.Height);
			Assert.Equal("express-unit", MyView.AdUnitId);
			Assert.True(MyView.VideoOptions.StartMuted);
			Assert.False(MyView.IsLoading);
		}

		[Fact]
		public void QueryInfoIsGeneratedForTheFormatAndAdInfoReadsItsRequestIdBack()
		{
			QueryCallback MyCallback = new QueryCallback();

			QueryInfo.Generate(new Activity(), AdFormat.ValueOf("REWARDED"), new AdRequest.Builder().Build(), MyCallback);
			AdInfo MyInfo = new AdInfo(MyCallback.MyInfo, "ad-response");

			Assert.Contains("\"format\":\"REWARDED\"", MyCallback.MyInfo.Query);
			Assert.Equal(MyCallback.MyInfo.RequestId, AdInfo.GetRequestId(MyCallback.MyInfo.Query));
			Assert.Same(MyCallback.MyInfo, MyInfo.QueryInfo);
			Assert.Equal("ad-response", MyInfo.AdString);
		}

		[Fact]
		public void QueryInfoWithoutAnAdFormatFails()
		{
			QueryCallback MyCallback = new QueryCallback();

			QueryInfo.Generate(new Activity(), null, null, MyCallback);

			Assert.Equal("No ad format", MyCallback.MyFailure);
		}

		[Fact]
		public void TheModuleDescriptorIsCreatedOnTheJavaSide()
		{
			ModuleDescriptor MyDescriptor = new ModuleDescriptor();

			Assert.Equal("com/google/android/gms/dynamite/descriptors/com/google/android/gms/ads/dynamite/ModuleDescriptor", JavaVM.Get(MyDescriptor.Handle).Class.Name);
			Assert.Equal("com.google.android.gms.ads.dynamite", ModuleDescriptor.ModuleId);
		}

		sealed class ViewListener : AdListener
		{
			public readonly List<string> MyEvents = new List<string>();

			public override void OnAdLoaded() => MyEvents.Add("loaded");

			public override void OnAdFailedToLoad(int errorCode) => MyEvents.Add("failed " + errorCode);

			public override void OnAdImpression() => MyEvents.Add("impression");

			public override void OnAdClicked() => MyEvents.Add("clicked");

			public override void OnAdOpened() => MyEvents.Add("opened");

			public override void OnAdLeftApplication() => MyEvents.Add("left application");

			public override void OnAdClosed() => MyEvents.Add("closed");
		}

		sealed class QueryCallback : QueryInfoGenerationCallback
		{
			public QueryInfo MyInfo;

			public string MyFailure;

			public override void OnSuccess(QueryInfo info) => MyInfo = info;

			public override void OnFailure(string error) => MyFailure = error;
		}
	}
}
