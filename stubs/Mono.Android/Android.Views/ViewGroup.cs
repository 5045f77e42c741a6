// Stand-in for Mono.Android's Android.Views.ViewGroup (android/view/ViewGroup): keeps its children; nothing is shown.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
	[Register("android/view/ViewGroup", DoNotGenerateAcw = true)]
	public abstract class ViewGroup : View
	{
		readonly List<View> children = new List<View>();

		protected ViewGroup(Context context) : base(context)
		{
		}

		protected ViewGroup(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public void AddView(View child)
		{
			children.Add(child);
			child.Parent = this;
		}

		internal void MoveToFront(View child)
		{
			children.Remove(child);
			children.Add(child);
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;

			public LayoutParams(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }

			public int Height { get; set; }
		}
	}
}
