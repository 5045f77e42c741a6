using System;
using Android.Runtime;
using Java.Interop;

namespace Google.Ads.Mediation.CustomEvent
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.google.ads.mediation.customevent']/interface[@name='CustomEvent']"
    [Register("com/google/ads/mediation/customevent/CustomEvent", "", "Google.Ads.Mediation.CustomEvent.ICustomEventInvoker")]
    public partial interface ICustomEvent : IJavaObject, IJavaPeerable
    {
    }
}
