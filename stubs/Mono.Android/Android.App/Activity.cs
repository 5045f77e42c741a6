// Stand-in for Mono.Android's Android.App.Activity (android/app/Activity): keeps its content views; nothing is shown.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	[Register("android/app/Activity", DoNotGenerateAcw = true)]
	public class Activity : Context
	{
		public Activity()
		{
		}

		protected Activity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public IWindowManager WindowManager { get; } = new WindowManagerImpl();

		public List<View> ContentViews { get; } = new List<View>();

		public void AddContentView(View view, ViewGroup.LayoutParams layoutParams)
		{
			view.SetLayoutParams(layoutParams);
			ContentViews.Add(view);
		}

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnResume()
		{
		}

		protected virtual void OnPause()
		{
		}

		// Android calls it when the user presses Back.
		public virtual void OnBackPressed()
		{
		}

		// What Android itself calls to run the lifecycle (the host stands in for it).
		public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

		public void PerformResume() => OnResume();

		public void PerformPause() => OnPause();

		sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
		{
			public Display DefaultDisplay { get; } = new Display();
		}
	}
}
