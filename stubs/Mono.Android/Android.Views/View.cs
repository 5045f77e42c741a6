// Stand-in for Mono.Android's Android.Views.View (android/view/View): keeps what it is given; nothing is shown.
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;

namespace Android.Views
{
	[Register("android/view/View", DoNotGenerateAcw = true)]
	public class View : Java.Lang.Object
	{
		public View(Context context)
		{
			Context = context;
		}

		protected View(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public Context Context { get; }

		public ViewGroup Parent { get; internal set; }

		public ViewStates Visibility { get; set; }

		public Color BackgroundColor { get; private set; }

		public ViewGroup.LayoutParams LayoutParameters { get; private set; }

		public void SetBackgroundColor(Color color)
		{
			BackgroundColor = color;
		}

		public void SetLayoutParams(ViewGroup.LayoutParams layoutParams)
		{
			LayoutParameters = layoutParams;
		}

		public void BringToFront()
		{
			Parent?.MoveToFront(this);
		}
	}
}
