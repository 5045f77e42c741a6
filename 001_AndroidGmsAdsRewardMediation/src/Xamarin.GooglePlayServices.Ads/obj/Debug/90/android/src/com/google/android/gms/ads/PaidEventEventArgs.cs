namespace Android.Gms.Ads {

	public partial class PaidEventEventArgs : global::System.EventArgs {
	}
}
