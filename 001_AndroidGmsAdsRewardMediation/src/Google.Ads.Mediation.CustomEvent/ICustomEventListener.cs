/*
 * Binds the base Java custom-event listener interface. Its four callbacks take no arguments and
 * return void, and they report ad events back from a custom event. The interstitial listener
 * extends this interface.
 */
using System;
using Android.Runtime;

namespace Google.Ads.Mediation.CustomEvent
{
    [Register("com/google/ads/mediation/customevent/CustomEventListener", "", "Google.Ads.Mediation.CustomEvent.ICustomEventListenerInvoker")]
    [global::System.Obsolete("This class is obsoleted in this android platform")]
    public interface ICustomEventListener : IJavaObject, IDisposable, Java.Interop.IJavaPeerable
    {
        /// <summary>
        /// Each Register pairs a Java method name with a handler getter on
        /// ICustomEventListenerInvoker, which the bridge uses to send Java calls here.
        /// </summary>
        [Register("onDismissScreen", "()V", "GetOnDismissScreenHandler:Google.Ads.Mediation.CustomEvent.ICustomEventListenerInvoker, GooglePlayServices-v19.4.0-Android")]
        void OnDismissScreen();

        /// <summary>
        /// Because the signature is ()V, no error detail reaches the listener, so a failure is
        /// reported only by the call itself.
        /// </summary>
        [Register("onFailedToReceiveAd", "()V", "GetOnFailedToReceiveAdHandler:Google.Ads.Mediation.CustomEvent.ICustomEventListenerInvoker, GooglePlayServices-v19.4.0-Android")]
        void OnFailedToReceiveAd();

        [Register("onLeaveApplication", "()V", "GetOnLeaveApplicationHandler:Google.Ads.Mediation.CustomEvent.ICustomEventListenerInvoker, GooglePlayServices-v19.4.0-Android")]
        void OnLeaveApplication();

        [Register("onPresentScreen", "()V", "GetOnPresentScreenHandler:Google.Ads.Mediation.CustomEvent.ICustomEventListenerInvoker, GooglePlayServices-v19.4.0-Android")]
        void OnPresentScreen();
    }
}
