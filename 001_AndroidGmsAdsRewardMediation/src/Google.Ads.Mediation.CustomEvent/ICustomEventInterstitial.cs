/*
 * Exposes a Java interstitial custom-event interface to .NET, so managed code can implement it or
 * call it through the Android Java bridge. Each Register attribute ties the interface or a method
 * to a Java name and a JNI signature. It also names an invoker type whose handler getters route
 * Java calls to the managed methods.
 */
using System;
using Android.Runtime;

namespace Google.Ads.Mediation.CustomEvent
{
    [Register("com/google/ads/mediation/customevent/CustomEventInterstitial", "", "Google.Ads.Mediation.CustomEvent.ICustomEventInterstitialInvoker")]
    [global::System.Obsolete("This class is obsoleted in this android platform")]
    public interface ICustomEventInterstitial : ICustomEvent, IJavaObject, IDisposable, Java.Interop.IJavaPeerable
    {
        /// <summary>
        /// The JNI signature takes six arguments in this order: a listener, an Activity, two
        /// strings, a MediationAdRequest and an Object, and returns void. p0 to p5 must keep that
        /// order to match it.
        /// </summary>
        [Register("requestInterstitialAd", "(Lcom/google/ads/mediation/customevent/CustomEventInterstitialListener;Landroid/app/Activity;Ljava/lang/String;Ljava/lang/String;Lcom/google/ads/mediation/MediationAdRequest;Ljava/lang/Object;)V", "GetRequestInterstitialAd_Lcom_google_ads_mediation_customevent_CustomEventInterstitialListener_Landroid_app_Activity_Ljava_lang_String_Ljava_lang_String_Lcom_google_ads_mediation_MediationAdRequest_Ljava_lang_Object_Handler:Google.Ads.Mediation.CustomEvent.ICustomEventInterstitialInvoker, GooglePlayServices-v19.4.0-Android")]
        void RequestInterstitialAd(global::Google.Ads.Mediation.CustomEvent.ICustomEventInterstitialListener p0, global::Android.App.Activity p1, string p2, string p3, global::Google.Ads.Mediation.MediationAdRequest p4, global::Java.Lang.Object p5);

        /// <summary>
        /// Takes no arguments and returns void, as its ()V signature states.
        /// </summary>
        [Register("showInterstitial", "()V", "GetShowInterstitialHandler:Google.Ads.Mediation.CustomEvent.ICustomEventInterstitialInvoker, GooglePlayServices-v19.4.0-Android")]
        void ShowInterstitial();
    }
}
