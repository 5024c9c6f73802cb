/*
 * Exercises the scene's small component scripts one at a time. Each test either runs inside a
 * GameSession started as a returning player, or builds bare GameObjects with Add and wires their
 * fields by hand. Each test opens its session with using, so the session is disposed at the end.
 * Time moves forward through Host.Frame, Run and Settle. Results are read back from component
 * fields, the host log, opened URLs or the session server's responses.
 */
using System.Linq;
using Standin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>The small component scripts, from the game scene or from the object a scene would give them.</summary>
	public class ComponentTests
	{
		/// <summary>
		/// Creates a new GameObject with the given name and attaches a T to it. The name matters:
		/// later calls such as Host.Click("Printer", …) and
		/// GameSession.Get&lt;Canvas&gt;("Blocker") find objects by name.
		/// </summary>
		static T Add<T>(string name) where T : Component, new() { return new GameObject(name).AddComponent<T>(); }

		// Menu toggles; the kept menuDisableScript hides the reloaded Menu; startGame and OnDisable.
		[Fact]
		public void MenuTogglesAndStartGameAnimators()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			var menu = GameSession.Find("Menu");
			// Click takes an object name and a method name. MenuCloseButton's menuDis hides the
			// Menu object, and HomeButton's menuSeen shows it again.
			GameSession.Click("MenuCloseButton", "menuDis");
			Assert.False(menu.activeSelf);
			GameSession.Click("HomeButton", "menuSeen");
			Assert.True(menu.activeSelf);

			var start = GameSession.Get<startGameScript>("StartGame");
			GameSession.Click("StartGame", "startGame");
			Assert.All(start.anims, a => Assert.True(a.enabled));
			var images = start.anims.Select(a => a.GetComponent<Image>()).ToArray();
			// Each image is tinted red before the reload, so the later check proves that every
			// image was put back to start.coll.
			foreach (var image in images) image.color = new Color(1, 0, 0);
			Util.ReloadLevel();
			Host.Settle();
			Assert.All(start.anims, a => Assert.False(a.enabled));
			Assert.All(images, image => Assert.Equal(start.coll, image.color));
			// The Menu is looked up afresh in the scene list by name after the reload, not through
			// the earlier menu reference.
			Assert.False(Host.SceneObjects().Single(o => o.name == "Menu").activeSelf);
			Assert.Empty(GameSession.Exceptions());

			// StartGame is fetched again after the reload and then deactivated, which tests the
			// OnDisable path on its own. Even an image recoloured after startGame must end up back
			// at start.coll.
			start = GameSession.Get<startGameScript>("StartGame");
			GameSession.Click("StartGame", "startGame");
			start.anims[1].GetComponent<Image>().color = new Color(1, 0, 0);
			start.gameObject.SetActive(false);
			Assert.All(start.anims, a => { Assert.False(a.enabled); Assert.Equal(start.coll, a.GetComponent<Image>().color); });

			// The Menu has just been shown, yet after the reload it must still come back hidden.
			GameSession.Click("HomeButton", "menuSeen");
			Util.ReloadLevel();
			Host.Settle();
			Assert.False(Host.SceneObjects().Single(o => o.name == "Menu").activeSelf);
		}

		// Substring search, case-sensitive, no duplicates on a repeated search; an edit clears the matches.
		[Fact]
		public void DropdownSearch()
		{
			using var g = new GameSession();
			var s = Add<dropdownScript>("Search");
			s.dropDown = Add<Dropdown>("CountryDropdown");
			s.countryInputfield = Add<InputField>("CountryInput");
			// One frame lets the new components run before the search helpers use them.
			Host.Frame();
			string[] Options() { return s.dropDown.options.Select(o => o.text).ToArray(); }
			// Calls OnChanged before SearchBox, in the order an edit would. Later steps call each
			// of the two on its own to check each half separately.
			string[] Search(string text) { s.countryInputfield.text = text; s.OnChanged(); s.SearchBox(); return Options(); }

			// Opening the list also creates a Blocker canvas, and its sorting order must be -2.
			Assert.Equal(5, Search("A").Length);
			Assert.Equal(-2, GameSession.Get<Canvas>("Blocker").sortingOrder);
			Assert.Equal(new[] { "AAAC", "AAAAD", "AAAAAEF" }, Search("AAA"));
			Assert.Equal(new[] { "AAB" }, Search("B"));
			// A second SearchBox call with the text unchanged must not append the same matches
			// again.
			s.SearchBox();
			Assert.Equal(new[] { "AAB" }, Options());
			// Lower-case "a" finds nothing although "A" found five, so the match is
			// case-sensitive.
			Assert.Empty(Search("a"));
			Assert.Empty(Search("Z"));
			Search("AAA");
			// An edit followed only by OnChanged empties both the temp list and the dropdown
			// options.
			s.countryInputfield.text = "AA";
			s.OnChanged();
			Assert.Empty(s.temp);
			Assert.Empty(Options());
		}

		// Title, unescaped description (null keeps the old one), image from a URL cut at 400 x 400, URL opened unescaped.
		[Fact]
		public void AppListItem()
		{
			using var g = new GameSession();
			var item = Add<appLists>("AppItem");
			item.AppTitleTxt = Add<Text>("AppTitle");
			item.AppDesTxt = Add<Text>("AppDes");
			item.appImg = Add<Image>("AppImage");

			item.setAppTitle("Wheel Saga");
			Assert.Equal("Wheel Saga", item.AppTitleTxt.text);
			// The C# literal holds backslash-n and backslash-quote sequences. setAppDes must turn
			// these into a real newline and real quotes, and the null call after it must leave
			// that text as it is.
			item.setAppDes("Spin\\nand win \\\"big\\\"");
			item.setAppDes(null);
			Assert.Equal("Spin\nand win \"big\"", item.AppDesTxt.text);

			// Settle lets each download finish before sprite is read. A path with no image behind
			// it leaves sprite null.
			item.RealLoadImage1(g.Server.Url + "/v1/no_image");
			Host.Settle();
			Assert.Null(item.appImg.sprite);
			item.RealLoadImage1(g.Server.Url + "/apps/wheel.png");
			Host.Settle();
			var rect = item.appImg.sprite.rect;
			Assert.Equal((0f, 0f, 400f, 400f), (rect.x, rect.y, rect.width, rect.height));

			// The stored URL has JSON-escaped slashes. The URL the host records as opened must
			// have those backslashes removed.
			item.appUrl = "https:\\/\\/play.example.com\\/apps?id=com.wheel";
			item.OpenAppUrl();
			Assert.Equal("https://play.example.com/apps?id=com.wheel", Host.OpenedUrls.Single());
		}

		// The clock turns speed degrees per second of game time around Z.
		[Fact]
		public void ClockTurns()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			var clock = GameSession.Find("Clock").transform;
			float z = clock.localEulerAngles.z;
			Host.Run(1.5f);
			// Adding 360 before taking % 360 folds a wrap past a full turn back into 0 to 360. For
			// example, a start of 300° and an end of 120° gives (120 − 300 + 360) % 360 = 180.
			Assert.Equal(180f, (clock.localEulerAngles.z - z + 360f) % 360f, 2);
		}

		// One snapshot of the host's gyroscope, vectors in order, logged.
		[Fact]
		public void GyroSnapshot()
		{
			using var g = new GameSession();
			var gyro = Host.Gyro;
			gyro.attitude = new Quaternion(0.1f, 0.2f, 0.3f, 0.9f);
			gyro.enabled = true;
			gyro.updateInterval = 0.05f;
			Vector3[] v = { new Vector3(0, -9.8f, 0), new Vector3(1, 2, 3), new Vector3(4, 5, 6), new Vector3(7, 8, 9) };
			(gyro.gravity, gyro.rotationRate, gyro.rotationRateUnbiased, gyro.userAcceleration) = (v[0], v[1], v[2], v[3]);
			var inputs = Add<GyroInputs>("Gyro");
			Host.Frame();
			gyro.gravity = Vector3.zero;
			// This second frame runs with gravity set to zero. Yet myVec3List and the single log
			// line still hold the first values, so the gyroscope was read only once.
			Host.Frame();
			Assert.Equal(v, inputs.myVec3List);
			// Attitude, enabled, the four vectors and updateInterval, joined by " : ".
			Assert.Equal("(0.1, 0.2, 0.3, 0.9) : True : (0.0, -9.8, 0.0), (1.0, 2.0, 3.0), (4.0, 5.0, 6.0), (7.0, 8.0, 9.0) : 0.05", Host.Log.Single().message);
		}

		// Keys logged depth first, nested before their parent; the embedded object's field read back.
		[Fact]
		public void JsonParsingSample()
		{
			using var g = new GameSession();
			Add<JSONParsing>("Parser");
			Host.Frame();
			var log = Host.Log.Select(l => l.message).ToList();
			string[] keys = { "SomeText", "SomeNumber", "SomeBool", "SomeNull", "SomeObject", "SomeEmptyObject", "SomeEmptyArray", "EmbeddedObject", "field", "TestObject" };
			// Keeps only the log lines that equal a key. Value lines such as "SomeNumber:42"
			// therefore don't disturb the order check.
			Assert.Equal(keys, log.Where(keys.Contains));
			Assert.Contains("SomeNumber:42", log);
			Assert.Contains("SomeBool:True", log);
			Assert.Contains("field is: Value with \"escaped quotes\"", log);
		}

		// Round trip, and the server's login token decrypts to ms, player token, random, placement.
		[Fact]
		public void EncryptDecrypt()
		{
			using var g = new GameSession();
			// The round-trip text contains an accented character, so Encrypt and Decrypt must
			// agree on an encoding beyond ASCII.
			Assert.Equal("1712345,abc,123456,1 é", SampleScript.Decrypt(SampleScript.Encrypt("1712345,abc,123456,1 é")));
			var form = new WWWForm();
			form.AddField("key1", "10001");
			form.AddField("key3", "Riya Sen");
			// Posts the two form fields to the login path, reads the token field of the JSON
			// reply, then decrypts it and splits it on commas.
			string token = new JSONObject(new WWW(g.Server.Url + "/v1/login", form).text).GetField("token").str;
			var f = SampleScript.Decrypt(token).Split(',');
			Assert.Equal(4, f.Length);
			Assert.True(long.TryParse(f[0], out _));
			Assert.Equal(g.Server.GetPlayer("10001").Token, f[1]);
			// The random part must be a six-digit number, from 100000 to 999999.
			Assert.InRange(int.Parse(f[2]), 100000, 999999);
			Assert.Equal("1", f[3]);
		}

		// Printer logs, a left click on the game camera changes nothing, IsAppInstalled asks the device.
		[Fact]
		public void PrintHitAndAppCheck()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			string[] Shown() { return Host.SceneObjects().Where(o => o.activeInHierarchy).Select(o => o.name).ToArray(); }
			var before = Shown();
			// The click must leave the same active objects, by name and order, after a frame, and
			// must log no exceptions.
			Host.MouseClick(new Vector3(540, 960, 0));
			Host.Frame();
			Assert.Equal(before, Shown());
			Assert.Empty(GameSession.Exceptions());

			Add<testPrint>("Printer");
			Host.Click("Printer", "printer");
			Assert.Equal("Clicked", Host.Log.Last().message);

			// Only packages added to Device.InstalledPackages are reported as installed.
			Device.InstalledPackages.Add("com.wheel.wallet");
			var check = Add<chekOpenScript>("Checker");
			Assert.True(check.IsAppInstalled("com.wheel.wallet"));
			Assert.False(check.IsAppInstalled("com.other.app"));
		}
	}
}
