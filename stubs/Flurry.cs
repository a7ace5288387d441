// Stand-in for the Flurry Analytics plugin: prints each session start and event instead of sending it.
using System;
using System.Collections.Generic;
using System.Linq;

public static class FlurryAnalytics
{
	public static void startSession(string apiKey) => Console.WriteLine("Flurry: session started");

	public static void logEvent(string eventName, bool isTimed) => Console.WriteLine("Flurry: " + eventName + (isTimed ? " (timed)" : ""));

	public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		string args = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
		Console.WriteLine("Flurry: " + eventName + " {" + args + "}" + (isTimed ? " (timed)" : ""));
	}
}
