using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Ads.Reward {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.gms.ads.reward']/interface[@name='RewardItem']"
	[Register ("com/google/android/gms/ads/reward/RewardItem", "", "Android.Gms.Ads.Reward.IRewardItemInvoker")]
	public partial interface IRewardItem : IJavaObject, IJavaPeerable {
		int Amount {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward']/interface[@name='RewardItem']/method[@name='getAmount' and count(parameter)=0]"
			[Register ("getAmount", "()I", "GetGetAmountHandler:Android.Gms.Ads.Reward.IRewardItemInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

		string Type {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.reward']/interface[@name='RewardItem']/method[@name='getType' and count(parameter)=0]"
			[Register ("getType", "()Ljava/lang/String;", "GetGetTypeHandler:Android.Gms.Ads.Reward.IRewardItemInvoker, GooglePlayServices-v19.4.0-Android")] get;
		}

	}
}
