using System;
using System.Globalization;
using System.Linq;
using Example;
using Standin;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// A fresh app on the engine stand-in, with the example's scenes and its own game server stand-in.
	/// </summary>
	public class GameSession : IDisposable
	{
		/// <summary>The Facebook id of the player PlayAsReturningPlayer signs in.</summary>
		public const string PlayerId = "fb-riya-sen";
		public readonly GameServer.Server Server = new GameServer.Server();
		public GameServer.Player Player { get { return Server.GetPlayer(PlayerId); } }
		public static GameManager Game { get { return Get<GameManager>("Canvas"); } }

		public GameSession()
		{
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Host.Reset(typeof(WebViewInterface).Assembly);
			Host.EchoLog = false;
			Server.Start();
			Scenes.Register(Server.Url);
		}

		public void Launch()
		{
			Host.LoadFirstScene(Scenes.Splash);
			Host.Settle();
		}

		/// <summary>A returning player signs in and reaches the game scene.</summary>
		public void PlayAsReturningPlayer(string name = "Riya Sen", string email = "riya@example.com")
		{
			PlayerPrefs.SetInt("FirstTimerFB1", 12);
			FacebookAccount.Set(name, email);
			Launch();
			Assert.Equal(Scenes.Game, Host.ActiveScene);
		}

		public static GameObject Find(string name) { return GameObject.Find(name) ?? throw new Xunit.Sdk.XunitException("no active object " + name); }
		public static T Get<T>(string name) { return Find(name).GetComponent<T>(); }

		public static void Click(string objectName, string method, params object[] args)
		{
			Host.Click(objectName, method, args);
			Host.Settle();
		}

		/// <summary>Exceptions the scripts threw, which Unity would only log.</summary>
		public static string[] Exceptions() { return Host.Log.Where(l => l.type == LogType.Exception).Select(l => l.message).ToArray(); }

		public void Dispose() { Server.Stop(); }
	}
}
