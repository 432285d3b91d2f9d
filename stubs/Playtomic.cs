// Stand-in for the Playtomic analytics service, which is not rebuilt: events are queued, and
// ForceSend prints them and empties the queue. Nothing goes on the network.
using System.Collections.Generic;

public static class Playtomic
{
	public static void Initialize(int gameId, string guid, string apiKey)
	{
		UnityEngine.Debug.Log("Playtomic: initialized game " + gameId);
	}

	public static class Log
	{
		private static readonly List<string> queue = new List<string>();

		public static void View() { queue.Add("view"); }
		public static void Play() { queue.Add("play"); }
		public static void CustomMetric(string name, string group) { queue.Add("metric " + group + "/" + name); }
		public static void LevelCounterMetric(string name, int level) { queue.Add("level metric " + name + " " + level); }

		public static void ForceSend()
		{
			foreach(string e in queue)
				UnityEngine.Debug.Log("Playtomic: " + e);
			queue.Clear();
		}
	}
}
