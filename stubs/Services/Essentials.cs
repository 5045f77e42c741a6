// Stand-in for Xamarin.Essentials (MainThread, Share): the action runs at once; a share request is kept and completes.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
	public static class MainThread
	{
		public static void BeginInvokeOnMainThread(Action action)
		{
			action();
		}
	}

	public class ShareTextRequest
	{
		public string Uri { get; set; }
		public string Title { get; set; }
		public string Text { get; set; }
		public string Subject { get; set; }
	}

	public static class Share
	{
		public static readonly List<ShareTextRequest> Requests = new List<ShareTextRequest>();

		public static Task RequestAsync(ShareTextRequest request)
		{
			lock (Requests)
				Requests.Add(request);
			return Task.CompletedTask;
		}
	}
}
