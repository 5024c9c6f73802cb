// Plain stand-in of the OneSignal push SDK: each StartInit hands out a new builder, and EndInit puts
// its handlers in force, where they stay; the host delivers a push as received or opened
// (Standin.Push), and the calls the game makes (subscription, tags, hashed e-mail, ids) are
// recorded there.
using System.Collections.Generic;
using Standin;

public class OSNotificationPayload
{
	public string title, body;
	public Dictionary<string, object> additionalData;
}

public class OSNotification
{
	public bool isAppInFocus;
	public OSNotificationPayload payload;
}

public class OSNotificationOpenedResult
{
	public OSNotification notification;
}

public class OneSignal
{
	public delegate void NotificationReceived(OSNotification notification);
	public delegate void NotificationOpened(OSNotificationOpenedResult result);
	public delegate void IdsAvailableCallback(string playerID, string pushToken);

	public class UnityBuilder
	{
		internal NotificationReceived received;
		internal NotificationOpened opened;
		public UnityBuilder HandleNotificationReceived(NotificationReceived handler) { received = handler; return this; }
		public UnityBuilder HandleNotificationOpened(NotificationOpened handler) { opened = handler; return this; }
		public void EndInit() { builder = this; }
	}

	internal static UnityBuilder builder;

	public static UnityBuilder StartInit(string appID, string googleProjectNumber = null) { return new UnityBuilder(); }
	public static void IdsAvailable(IdsAvailableCallback inIdsAvailableDelegate) { Host.NextFrame(() => inIdsAvailableDelegate(Push.UserId, Push.PushToken)); }
	public static void SetSubscription(bool enable) { Push.Subscribed = enable; }
	public static void SendTag(string tagName, string tagValue) { Push.Tags[tagName] = tagValue; }
	public static void SyncHashedEmail(string email) { Push.SyncedEmail = email; }
}

namespace Standin
{
	/// <summary>The push service's side: what the game told it, and the host's pushes.</summary>
	public static class Push
	{
		public static string UserId = "os-user-1", PushToken = "push-token-1", SyncedEmail;
		public static bool Subscribed = true;
		public static readonly Dictionary<string, string> Tags = new Dictionary<string, string>();

		static OSNotification Make(string title, string body, Dictionary<string, object> data, bool inFocus)
		{
			return new OSNotification { isAppInFocus = inFocus, payload = new OSNotificationPayload { title = title, body = body, additionalData = data } };
		}

		public static void Receive(string title, string body, Dictionary<string, object> data, bool inFocus)
		{
			OneSignal.builder?.received?.Invoke(Make(title, body, data, inFocus));
		}

		public static void Open(string title, string body, Dictionary<string, object> data)
		{
			OneSignal.builder?.opened?.Invoke(new OSNotificationOpenedResult { notification = Make(title, body, data, false) });
		}

		internal static void Reset()
		{
			Subscribed = true; SyncedEmail = null; Tags.Clear();
			UserId = "os-user-1"; PushToken = "push-token-1";
		}
	}
}
