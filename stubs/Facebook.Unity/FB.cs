// Stand-in for the Facebook service (Facebook.Unity), in memory: the session is off until the
// example's "facebook on" or a test turns it on; "/me/scores" keeps the one score posted.
using System.Collections.Generic;

namespace Facebook.Unity {
	public enum HttpMethod { GET, POST }

	public delegate void FacebookDelegate<T>(T result);

	public interface IGraphResult {
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public static class FB {
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get; set; }
		/// <summary>The score stored under "/me/scores", if any.</summary>
		public static int? StoredScore { get; private set; }

		public static void Init() => IsInitialized = true;

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null) {
			var result = new GraphResult();
			if (query != "/me/scores")
				result.Error = "unknown query " + query;
			else if (method == HttpMethod.POST)
				StoredScore = int.Parse(formData["score"]);
			else
				result.ResultDictionary["data"] = StoredScore == null
					? new List<object>()
					: new List<object> { new Dictionary<string, object> { ["score"] = StoredScore.Value } };
			System.Console.WriteLine($"[facebook] {method} {query} {(StoredScore == null ? "" : "score " + StoredScore)}");
			callback?.Invoke(result);
		}

		private class GraphResult : IGraphResult {
			public string Error { get; set; }
			public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
		}
	}
}
