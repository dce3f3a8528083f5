// Stand-in for the engine's remote-config service (UnityEngine.RemoteSettings). The "server" is a
// local file of key=value lines named by the REMOTE_SETTINGS_FILE environment variable; with the
// variable unset the server holds no values.
using System.Globalization;

namespace UnityEngine
{
	public static class RemoteSettings
	{
		public delegate void UpdatedEventHandler();
		public static event UpdatedEventHandler Updated;

		static Dictionary<string, string> values = new Dictionary<string, string>();

		/// <summary>Fetches the server's values again, then raises Updated.</summary>
		public static void ForceUpdate()
		{
			string file = Environment.GetEnvironmentVariable("REMOTE_SETTINGS_FILE");
			values = new Dictionary<string, string>();
			if (!string.IsNullOrEmpty(file) && File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
				{
					int eq = line.IndexOf('=');
					if (eq > 0) values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
				}
			if (Updated != null) Updated();
		}

		public static string[] GetKeys() => values.Keys.ToArray();

		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;

		public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;

		public static string GetString(string key) => values.TryGetValue(key, out string v) ? v : string.Empty;

		public static bool GetBool(string key) => values.TryGetValue(key, out string v) && bool.TryParse(v, out bool b) && b;

		// A fresh scene starts with no listeners from the old one.
		internal static void Clear() { Updated = null; }
	}
}
