// Stand-in for the analytics SDK FlurryWP7SDK: it keeps the session here and prints each event
// with its parameters instead of sending them.
using System;
using System.Collections.Generic;
using System.Linq;
using FlurryWP7SDK.Models;

namespace FlurryWP7SDK
{
	public static class Api
	{
		static string session;

		public static void SetSecureTransportEnabled()
		{
		}

		public static void StartSession(string apiKey)
		{
			if (string.IsNullOrEmpty(apiKey))
			{
				throw new ArgumentException("An API key is needed to start a session");
			}
			session = apiKey;
		}

		public static void EndSession()
		{
			session = null;
		}

		public static void LogEvent(string eventName, List<Parameter> parameters)
		{
			if (session == null)
			{
				throw new InvalidOperationException("No session");
			}
			Console.WriteLine("Flurry event " + eventName + ": " + string.Join(", ", parameters.Select(p => p.Name + "=" + p.Value)));
		}
	}
}

namespace FlurryWP7SDK.Models
{
	public class Parameter
	{
		public Parameter(string name, string value)
		{
			Name = name;
			Value = value;
		}

		public string Name { get; private set; }
		public string Value { get; private set; }
	}
}
