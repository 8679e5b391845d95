// Stand-in for the Firebase Analytics service: prints each event instead of sending it. See
// README.md.
using System;

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public static void LogEvent(string name)
		{
			Console.WriteLine("[analytics] " + name);
		}

		public static void LogEvent(string name, string parameterName, double parameterValue)
		{
			Console.WriteLine("[analytics] " + name + " " + parameterName + "=" + parameterValue);
		}
	}
}
