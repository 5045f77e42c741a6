// Stand-in for the Google Mobile Ads SDK's requests, ad views and native formats: AdRequest, AdSize, VideoOptions,
// NativeExpressAdView, QueryInfo/AdInfo, ModuleDescriptor, AdLoader with its native ads, PublisherAdView's custom-rendered ads.
using System;
using System.Text.RegularExpressions;
using System.Threading;
using Java.Interop;

namespace GoogleMobileAds
{
	public static partial class GoogleMobileAdsSdk
	{
		static int RequestCount;

		static void InstallFormats()
		{
			Define(G + "AdRequest$Builder")["build.()L" + G + "AdRequest;"] = (self, a) => JavaVM.New(G + "AdRequest");
			JavaClass size = Define(G + "AdSize");
			size["<init>.(II)V"] = Keep("width", "height");
			size["getWidth.()I"] = Get("width");
			size["getHeight.()I"] = Get("height");
			JavaClass options = Define(G + "VideoOptions");
			JavaClass builder = Define(G + "VideoOptions$Builder");
			foreach (string flag in new[] { "StartMuted", "CustomControlsRequested", "ClickToExpandRequested" })
			{
				builder["set" + flag + ".(Z)L" + G + "VideoOptions$Builder;"] = (self, a) =>
				{
					self[flag] = a[0];
					return self;
				};
				options["get" + flag + ".()Z"] = Get(flag);
			}
			builder["build.()L" + G + "VideoOptions;"] = (self, a) =>
			{
				JavaObject built = JavaVM.New(options.Name);
				foreach (string flag in new[] { "StartMuted", "CustomControlsRequested", "ClickToExpandRequested" })
					built[flag] = self[flag];
				return built;
			};
			Define("com/google/android/gms/dynamite/descriptors/com/google/android/gms/ads/dynamite/ModuleDescriptor")["<init>.()V"] = (self, a) => null;

			// Ad views: an ad loads when it has an ad unit and a size.
			Empty(Define(G + "AdListener"), "onAdLoaded.()V", "onAdFailedToLoad.(I)V", "onAdOpened.()V", "onAdClosed.()V", "onAdClicked.()V",
				"onAdLeftApplication.()V", "onAdImpression.()V");
			JavaClass view = Define(G + "BaseAdView", "android/view/ViewGroup");
			foreach (string property in new[] { "AdListener:L" + G + "AdListener;", "AdSize:L" + G + "AdSize;", "AdUnitId:Ljava/lang/String;", "VideoOptions:L" + G + "VideoOptions;" })
			{
				string[] p = property.Split(':');
				view["get" + p[0] + ".()" + p[1]] = Get(p[0]);
				view["set" + p[0] + ".(" + p[1] + ")V"] = Keep(p[0]);
			}
			view["isLoading.()Z"] = Get("loading");
			view["getResponseInfo.()L" + G + "ResponseInfo;"] = Get("response");
			// The stand-in serves every ad itself, as AdMob's own network does: its adapter is AdMob's, once an ad has loaded.
			view["getMediationAdapterClassName.()Ljava/lang/String;"] = (self, a) => self["response"] == null ? null : "com.google.ads.mediation.admob.AdMobAdapter";
			view["pause.()V"] = (self, a) => self["paused"] = true;
			view["resume.()V"] = (self, a) => self["paused"] = false;
			view["destroy.()V"] = (self, a) => self["AdListener"] = self["response"] = self["click"] = null;
			view["setOnPaidEventListener.(L" + G + "OnPaidEventListener;)V"] = Keep("paidListener");
			view["loadAd.(L" + G + "AdRequest;)V"] = (self, a) =>
			{
				object listener = self["AdListener"];
				int code = self["AdSize"] == null ? 1 : ErrorFor(self["AdUnitId"] as string);
				if (code >= 0)
					return Call(listener, "onAdFailedToLoad", "(I)V", code);
				self["unit"] = self["AdUnitId"];
				Loaded(self);
				self["click"] = (Action<string>)(asset =>
				{
					foreach (string m in new[] { "onAdClicked", "onAdOpened", "onAdLeftApplication", "onAdClosed" })
						Call(self["AdListener"], m, "()V");
				});
				Call(listener, "onAdLoaded", "()V");
				Paid(self);
				return Call(listener, "onAdImpression", "()V");
			};
			JavaClass express = Define(G + "NativeExpressAdView", view.Name);
			foreach (string sig in new[] { "(Landroid/content/Context;)V", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V" })
				express["<init>." + sig] = Keep("context");

			// Query info: signals for an ad format and request, with a request id that AdInfo.getRequestId reads back.
			Empty(Define(G + "query/QueryInfoGenerationCallback"), "onSuccess.(L" + G + "query/QueryInfo;)V", "onFailure.(Ljava/lang/String;)V");
			JavaClass format = Define(G + "AdFormat");
			format["valueOf.(Ljava/lang/String;)L" + G + "AdFormat;"] = (self, a) =>
			{
				string name = (string)a[0];
				if (Array.IndexOf(new[] { "BANNER", "INTERSTITIAL", "REWARDED", "REWARDED_INTERSTITIAL", "NATIVE", "APP_OPEN_AD" }, name) < 0)
					throw new ArgumentException("No enum constant com.google.android.gms.ads.AdFormat." + name);
				return JavaVM.NewValue(G + "AdFormat", name);
			};
			JavaClass query = Define(G + "query/QueryInfo");
			query["generate.(Landroid/content/Context;L" + G + "AdFormat;L" + G + "AdRequest;L" + G + "query/QueryInfoGenerationCallback;)V"] = (self, a) =>
			{
				if (a[1] == null || a[2] == null)
					return Call(a[3], "onFailure", "(Ljava/lang/String;)V", a[1] == null ? "No ad format" : "No ad request");
				string id = "request-" + Interlocked.Increment(ref RequestCount);
				string kind = (string)((JavaObject)a[1]).Value;
				JavaObject info = JavaVM.New(query.Name);
				info["query"] = "{\"format\":\"" + kind + "\",\"request_id\":\"" + id + "\"}";
				info["bundle"] = Bundle(("format", kind), ("request_id", id));
				info["id"] = id;
				return Call(a[3], "onSuccess", "(L" + G + "query/QueryInfo;)V", info);
			};
			query["getQuery.()Ljava/lang/String;"] = Get("query");
			query["getQueryBundle.()Landroid/os/Bundle;"] = Get("bundle");
			query["getRequestId.()Ljava/lang/String;"] = Get("id");
			JavaClass info = Define(G + "query/AdInfo");
			info["<init>.(L" + G + "query/QueryInfo;Ljava/lang/String;)V"] = Keep("query", "ad");
			info["getQueryInfo.()L" + G + "query/QueryInfo;"] = Get("query");
			info["getAdString.()Ljava/lang/String;"] = Get("ad");
			info["getRequestId.(Ljava/lang/String;)Ljava/lang/String;"] = (self, a) =>
			{
				Match m = Regex.Match((string)a[0] ?? "", "\"request_id\":\"([^\"]*)\"");
				return m.Success ? m.Groups[1].Value : null;
			};

			InstallNative();
		}

		static void InstallNative()
		{
			const string F = G + "formats/";
			JavaClass builder = Define(G + "AdLoader$Builder");
			builder["<init>.(Landroid/content/Context;Ljava/lang/String;)V"] = Keep(null, "unit");
			builder["forUnifiedNativeAd.(L" + F + "UnifiedNativeAd$OnUnifiedNativeAdLoadedListener;)L" + G + "AdLoader$Builder;"] = (self, a) => Keep("unified")(self, a) ?? self;
			builder["forContentAd.(L" + F + "NativeContentAd$OnContentAdLoadedListener;)L" + G + "AdLoader$Builder;"] = (self, a) => Keep("content")(self, a) ?? self;
			builder["forCustomTemplateAd.(Ljava/lang/String;L" + F + "NativeCustomTemplateAd$OnCustomTemplateAdLoadedListener;L" + F + "NativeCustomTemplateAd$OnCustomClickListener;)L" + G + "AdLoader$Builder;"] = (self, a) => Keep("template", "templateLoaded", "templateClick")(self, a) ?? self;
			builder["withAdListener.(L" + G + "AdListener;)L" + G + "AdLoader$Builder;"] = (self, a) => Keep("listener")(self, a) ?? self;
			builder["build.()L" + G + "AdLoader;"] = (self, a) =>
			{
				JavaObject loader = JavaVM.New(G + "AdLoader");
				loader["builder"] = self;
				return loader;
			};
			// One ad a load, of the first format asked for: unified, content, custom template.
			Define(G + "AdLoader")["loadAd.(L" + G + "AdRequest;)V"] = (self, a) =>
			{
				JavaObject b = (JavaObject)self["builder"];
				int code = ErrorFor(Unit(b));
				if (code >= 0)
					return Call(b["listener"], "onAdFailedToLoad", "(I)V", code);
				string kind = b["unified"] != null ? "UnifiedNativeAd" : b["content"] != null ? "NativeContentAd" : "NativeCustomTemplateAd";
				JavaObject ad = JavaVM.New(S + kind);
				ad["unit"] = Unit(b);
				ad["template"] = b["template"];
				if (kind == "UnifiedNativeAd")
					return Call(b["unified"], "onUnifiedNativeAdLoaded", "(L" + F + "UnifiedNativeAd;)V", ad);
				if (kind == "NativeContentAd")
					return Call(b["content"], "onContentAdLoaded", "(L" + F + "NativeContentAd;)V", ad);
				ad["click"] = (Action<string>)(asset => Call(b["templateClick"], "onCustomClick", "(L" + F + "NativeCustomTemplateAd;Ljava/lang/String;)V", ad, asset));
				return Call(b["templateLoaded"], "onCustomTemplateAdLoaded", "(L" + F + "NativeCustomTemplateAd;)V", ad);
			};
			JavaClass unified = Define(S + "UnifiedNativeAd", F + "UnifiedNativeAd");
			unified["getHeadline.()Ljava/lang/String;"] = (self, a) => "Headline of " + Unit(self);
			unified["setMuteThisAdListener.(L" + G + "MuteThisAdListener;)V"] = Keep("muteListener");
			unified["muteThisAd.(L" + G + "MuteThisAdReason;)V"] = (self, a) => Call(self["muteListener"], "onAdMuted", "()V");
			unified["setOnPaidEventListener.(L" + G + "OnPaidEventListener;)V"] = Keep("paidListener");
			unified["recordImpression.(Landroid/os/Bundle;)Z"] = (self, a) =>
			{
				Paid(self);
				return true;
			};
			unified["setUnconfirmedClickListener.(L" + F + "UnifiedNativeAd$UnconfirmedClickListener;)V"] = (self, a) =>
			{
				self["clickListener"] = a[0];
				self["click"] = (Action<string>)(asset => Call(self["clickListener"], "onUnconfirmedClickReceived", "(Ljava/lang/String;)V", asset));
				return null;
			};
			unified["cancelUnconfirmedClick.()V"] = (self, a) => Call(self["clickListener"], "onUnconfirmedClickCancelled", "()V");
			JavaClass content = Define(S + "NativeContentAd", F + "NativeContentAd");
			content["getHeadline.()Ljava/lang/CharSequence;"] = (self, a) => "Headline of " + Unit(self);
			Define(S + "NativeCustomTemplateAd", "java/lang/Object", F + "NativeCustomTemplateAd")["getText.(Ljava/lang/String;)Ljava/lang/CharSequence;"] = (self, a) =>
				a[0] + " of " + self["template"] + " for " + Unit(self);

			// DoubleClick's custom-rendered ads, loaded by a PublisherAdView that has a listener for them.
			JavaClass publisher = Define(G + "doubleclick/PublisherAdView", "android/view/ViewGroup");
			publisher["<init>.(Landroid/content/Context;)V"] = Keep("context");
			publisher["setAdUnitId.(Ljava/lang/String;)V"] = Keep("unit");
			publisher["setOnCustomRenderedAdLoadedListener.(L" + G + "doubleclick/OnCustomRenderedAdLoadedListener;)V"] = Keep("listener");
			publisher["loadAd.(L" + G + "doubleclick/PublisherAdRequest;)V"] = (self, a) =>
			{
				if (self["listener"] == null || ErrorFor(Unit(self)) >= 0)
					return null;
				JavaObject ad = JavaVM.New(S + "CustomRenderedAd");
				ad["base"] = "https://pubads.g.doubleclick.net/" + Unit(self).TrimStart('/');
				ad["content"] = "<div data-ad-unit=\"" + Unit(self) + "\"></div>";
				return Call(self["listener"], "onCustomRenderedAdLoaded", "(L" + G + "doubleclick/CustomRenderedAd;)V", ad);
			};
			JavaClass rendered = Define(S + "CustomRenderedAd", "java/lang/Object", G + "doubleclick/CustomRenderedAd");
			rendered["getBaseUrl.()Ljava/lang/String;"] = Get("base");
			rendered["getContent.()Ljava/lang/String;"] = Get("content");
			rendered["onAdRendered.(Landroid/view/View;)V"] = Keep("view");
			rendered["recordImpression.()V"] = (self, a) => self["impressions"] = (int)(self["impressions"] ?? 0) + 1;
			rendered["recordClick.()V"] = (self, a) => self["clicks"] = (int)(self["clicks"] ?? 0) + 1;

			// A native mediation request as the SDK hands it to an adapter: the formats asked for ("unified,content,appinstall") and the volume.
			JavaClass request = Define(S + "NativeMediationAdRequest", "java/lang/Object", G + "mediation/NativeMediationAdRequest", G + "mediation/MediationAdRequest");
			request["<init>.(Ljava/lang/String;F)V"] = Keep("formats", "volume");
			request["getAdVolume.()F"] = Get("volume");
			request["isAdMuted.()Z"] = (self, a) => (float)self["volume"] == 0f;
			foreach (string kind in new[] { "UnifiedNative:unified", "Content:content", "AppInstall:appinstall" })
				request["is" + kind.Split(':')[0] + "AdRequested.()Z"] = (self, a) => ("," + self["formats"] + ",").Contains("," + kind.Split(':')[1] + ",");

			JavaClass extras = Define(G + "mediation/admob/AdMobExtras", "java/lang/Object", G + "mediation/NetworkExtras");
			extras["<init>.(Landroid/os/Bundle;)V"] = Keep("extras");
			extras["getExtras.()Landroid/os/Bundle;"] = Get("extras");
		}
	}
}
