// Stand-in for Microsoft AppCenter (AppCenter.Start, Analytics.TrackEvent): keeps what it is given.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
	public static class AppCenter
	{
		public static string AppSecret { get; private set; }
		public static readonly List<Type> Services = new List<Type>();

		public static void Start(params Type[] services)
		{
			lock (Services)
				Services.AddRange(services);
		}

		public static void Start(string appSecret, params Type[] services)
		{
			AppSecret = appSecret;
			Start(services);
		}
	}
}

namespace Microsoft.AppCenter.Analytics
{
	public class Analytics
	{
		public static readonly List<KeyValuePair<string, IDictionary<string, string>>> Events = new List<KeyValuePair<string, IDictionary<string, string>>>();

		public static void TrackEvent(string name, IDictionary<string, string> properties = null)
		{
			lock (Events)
				Events.Add(new KeyValuePair<string, IDictionary<string, string>>(name, properties));
		}
	}
}
