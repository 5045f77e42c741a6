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

		sealed class QueryCallback : QueryInfoGenerationCallback
		{
			public QueryInfo MyInfo;

			public string MyFailure;

			public override void OnSuccess(QueryInfo info) => MyInfo = info;

			public override void OnFailure(string error) => MyFailure = error;
		}
	}
}
