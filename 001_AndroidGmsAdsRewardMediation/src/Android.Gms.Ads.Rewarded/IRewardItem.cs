using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Rewarded {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/interface[@name='RewardItem']"
	[Register ("com/google/android/gms/ads/rewarded/RewardItem", "", "Android.Gms.Ads.Rewarded.IRewardItemInvoker")]
	public partial interface IRewardItem : IJavaObject, IJavaPeerable {
		int Amount {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/interface[@name='RewardItem']/method[@name='getAmount' and count(parameter)=0]"
			[Register ("getAmount", "()I", "GetGetAmountHandler:Android.Gms.Ads.Rewarded.IRewardItemInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		string Type {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.rewarded']/interface[@name='RewardItem']/method[@name='getType' and count(parameter)=0]"
			[Register ("getType", "()Ljava/lang/String;", "GetGetTypeHandler:Android.Gms.Ads.Rewarded.IRewardItemInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

	}
}
