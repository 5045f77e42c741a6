namespace Android.Gms.Ads {

	public partial class PaidEventEventArgs : global::System.EventArgs {

		public PaidEventEventArgs (global::Android.Gms.Ads.AdValue p0)
		{
			this.p0 = p0;
		}

		global::Android.Gms.Ads.AdValue p0;
		public global::Android.Gms.Ads.AdValue P0 {
			get { return p0; }
		}
	}
}
