namespace Android.Gms.Ads.Mediation {

	/// <summary>
	/// EventArgs for ImmersiveModeUpdated events.
	/// </summary>
	public class ImmersiveModeUpdatedEventArgs : global::System.EventArgs {
		private bool p0;

		public ImmersiveModeUpdatedEventArgs (bool p0)
		{
			this.p0 = p0;
		}
		/// <summary>
		/// Holds the flag passed to OnImmersiveModeUpdated, unchanged.
		/// </summary>
		public bool P0 {
			get { return p0; }
		}
	} // ImmersiveModeUpdatedEventArgs
}
