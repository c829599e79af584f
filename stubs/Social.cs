// Stand-in for Unity's Social API (no sign-in or achievement service) and Analytics (events are printed).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Social
	{
		public class LocalUser
		{
			public bool authenticated;
			public void Authenticate(Action<bool> callback) => callback(false);
		}

		public static readonly LocalUser localUser = new LocalUser();
		public static void ReportProgress(string id, double progress, Action<bool> callback) => callback(false);
		public static void ShowAchievementsUI() => Debug.Log("Achievements: no service");
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		/// <summary>
		/// Returns nothing and only prints here; Unity's CustomEvent returns an AnalyticsResult.
		/// </summary>
		public static void CustomEvent(string name, IDictionary<string, object> data) =>
			Debug.Log("Analytics " + name + ": " + string.Join(", ", data.Select(p => p.Key + "=" + p.Value)));
	}
}
