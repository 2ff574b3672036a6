/*
 * Checks that the back key closes the open menu dialogs one by one, and then shows and hides the
 * quit prompt.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class MenuDialogsTests : MenuScene
	{
		static readonly string[] Dialogs = { "ErrorDialogPanel", "ImageBuyFuel", "PanelOffers", "PanelWeekPromotion", "WeatherManager", "QuitDialogPanel" };

		/// <summary>
		/// GameObject.Find returns only active objects, so this lists the dialogs currently shown,
		/// in the order of Dialogs.
		/// </summary>
		static string[] Open() { return Dialogs.Where(d => GameObject.Find(d) != null).ToArray(); }

		[Fact]
		public void TheBackKeyClosesTheTopDialogInTurnThenTogglesTheQuitPrompt()
		{
			OpenMenu();
			Assert.Empty(Open());
			Send("ButtonWeather Click", "WeekPromotion OpenOffer", "ButtonOffers openCloseBtn false", "ImageFuel openCloseBtn false");
			Menu.ShowErrorMessage("Cannot download game files.");
			Assert.Equal("Cannot download game files.", TextOf("ErrorDialogPanel", "TextError"));
			Assert.Equal(Dialogs.Take(5), Open());

			for (int i = 0; i < 5; i++)
			{
				Send("key Escape");
				// Each press closes the first dialog still open: after press i only the entries
				// from i + 1 up to the fifth stay, so the first press leaves four and the fifth
				// leaves none.
				Assert.Equal(Dialogs.Skip(i + 1).Take(4 - i), Open());
			}
			Send("key Escape");
			Assert.Equal(new[] { "QuitDialogPanel" }, Open());
			Send("key Escape");
			Assert.Empty(Open());
			// With the prompt shown again, its quit action asks the loop to quit.
			Send("key Escape", "Canvas QuitGame");
			Assert.True(Loop.QuitRequested);
			Assert.Empty(Loop.Exceptions);
		}
	}
}
