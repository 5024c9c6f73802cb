/*
 * This test checks ScreenManager on a scene built in code. The scene is loaded the way Unity loads
 * one, so ScreenManager.instance is set during the load. LoadScreen shows only the screens it
 * names, pop-ups open and close one at a time, and ShowButtons shows only the button it names.
 */
using System.Linq;
using Standin;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ScreenManagerTests
	{
		// A scene of three screens, three pop-ups and three buttons, loaded as Unity loads one.
		[Fact]
		public void ScreensAreExclusivePopUpsIndependentButtonsExclusive()
		{
			Host.Reset(typeof(WebViewInterface).Assembly);
			Host.EchoLog = false;
			GameObject[] Make(params string[] names) { return names.Select(n => new GameObject(n)).ToArray(); }
			GameObject[] screens = null, popUps = null, buttons = null;
			// The builder runs when the scene loads and keeps the arrays, so the test can read
			// each object's state afterwards.
			Host.RegisterScene("Screens", () =>
			{
				var manager = new GameObject("Canvas").AddComponent<ScreenManager>();
				manager._MainScreens = screens = Make("Login", "Country", "Slides");
				manager._PopUps = popUps = Make("General", "Quit", "Help");
				manager._PopUpButtons = buttons = Make("Retry", "Close", "Update");
			});
			Host.LoadFirstScene("Screens");
			var sm = ScreenManager.instance;
			Assert.NotNull(sm);
			bool[] Active(GameObject[] objects) { return objects.Select(o => o.activeSelf).ToArray(); }

			sm.LoadScreen("Country");
			Assert.Equal(new[] { false, true, false }, Active(screens));
			sm.LoadScreen("Login", "Slides");
			Assert.Equal(new[] { true, false, true }, Active(screens));
			// A name matching no screen still hides every screen.
			sm.LoadScreen("Nowhere");
			Assert.Equal(new[] { false, false, false }, Active(screens));

			// Starts from all pop-ups closed, so the later checks see only the effect of each
			// call.
			sm.CloseAllPopUp();
			sm.LoadPopUp("General");
			sm.LoadPopUp("Help");
			Assert.Equal(new[] { true, false, true }, Active(popUps));
			sm.ClosePopUp("General");
			Assert.Equal(new[] { false, false, true }, Active(popUps));
			sm.CloseAllPopUp();
			Assert.Equal(new[] { false, false, false }, Active(popUps));

			sm.ShowButtons("Close");
			Assert.Equal(new[] { false, true, false }, Active(buttons));
			// ShowButtons hides the previously shown button, unlike pop-ups, which stay open
			// independently.
			sm.ShowButtons("Update");
			Assert.Equal(new[] { false, false, true }, Active(buttons));
		}
	}
}
