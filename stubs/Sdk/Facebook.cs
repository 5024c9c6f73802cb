// Plain stand-in of the Facebook SDK for Unity (Facebook.Unity), a sign-in service: Init, login and
// the profile request answer on the next frame from the account that the host set
// (Standin.FacebookAccount); with no account set the login fails with an error.
using System.Collections.Generic;
using System.Linq;
using Standin;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}
	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { }

	class Result : ILoginResult, IGraphResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
		public string UserId { get; internal set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			Host.NextFrame(() => { IsInitialized = true; onInitComplete?.Invoke(); });
		}

		/// <summary>
		/// The body is empty here, while the real SDK logs an app activation event for the app's
		/// analytics.
		/// </summary>
		public static void ActivateApp() { }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			var user = FacebookAccount.User;
			var granted = permissions?.ToList() ?? new List<string>();
			Host.NextFrame(() =>
			{
				if (user != null) AccessToken.CurrentAccessToken = new AccessToken { Permissions = granted, UserId = user["id"] };
				callback?.Invoke(new Result { Error = user == null ? "User cancelled login" : null });
			});
		}

		public static void LogOut() { AccessToken.CurrentAccessToken = null; FacebookAccount.LoggedOut++; }

		/// <summary>Answers "/me?fields=a,b" with the fields the account has.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
		{
			var user = FacebookAccount.User;
			// Only the text after "fields=" counts. The path and the HTTP method are ignored, so
			// any query is answered from this one account, while the real Graph API answers for
			// the node that the path names.
			var fields = query.Contains("fields=") ? query.Substring(query.IndexOf("fields=") + 7).Split(',') : new string[0];
			Host.NextFrame(() => callback?.Invoke(user == null || !IsLoggedIn
				? new Result { Error = "An active access token must be used" }
				: new Result { ResultDictionary = fields.Where(user.ContainsKey).ToDictionary(f => f, f => (object)user[f]) }));
		}

		internal static void Reset() { IsInitialized = false; AccessToken.CurrentAccessToken = null; }
	}
}

namespace Standin
{
	/// <summary>The Facebook user on the phone (host side); null: the login fails.</summary>
	public static class FacebookAccount
	{
		public static Dictionary<string, string> User;
		public static int LoggedOut;

		public static void Set(string name, string email, string id = null, string gender = "female", string birthday = "01/31/1990")
		{
			User = new Dictionary<string, string> { { "id", id ?? "fb-" + name.ToLowerInvariant().Replace(' ', '-') }, { "name", name }, { "email", email }, { "gender", gender }, { "birthday", birthday } };
		}

		internal static void Reset() { User = null; LoggedOut = 0; }
	}
}
