/*
 * Binds the Java interstitial listener interface, adding one received-ad callback to those it
 * inherits from ICustomEventListener.
 */
using System;
using Android.Runtime;

namespace Google.Ads.Mediation.CustomEvent
{
    [Register("com/google/ads/mediation/customevent/CustomEventInterstitialListener", "", "Google.Ads.Mediation.CustomEvent.ICustomEventInterstitialListenerInvoker")]
    [global::System.Obsolete("This class is obsoleted in this android platform")]
    public interface ICustomEventInterstitialListener : ICustomEventListener, IJavaObject, IDisposable, Java.Interop.IJavaPeerable
    {
        /// <summary>
        /// Java calls to onReceivedAd reach this method through the handler getter named on the
        /// invoker type.
        /// </summary>
        [Register("onReceivedAd", "()V", "GetOnReceivedAdHandler:Google.Ads.Mediation.CustomEvent.ICustomEventInterstitialListenerInvoker, GooglePlayServices-v19.4.0-Android")]
        void OnReceivedAd();
    }
}
