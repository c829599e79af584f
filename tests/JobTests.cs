/*
 * Runs a first start from the title, steps the tutorial from its first to its second screen
 * through two background effects, and dodges to a perfect result. It then checks that completion
 * is saved to PlayerPrefs, that OK returns to the list with one PopupManager, and that no errors
 * were logged.
 */
using UnityEngine;
using Xunit;

public class JobTests
{
	[Fact]
	public void FirstStartPlaysTheTutorialSavesItsClearAndGoesBackToTheTitle()
	{
		Play.Start(false);
		Play.Do("click startBtn", "wait 2");
		Assert.Contains("tutorial_0/text: \"Tutorial 1\"", Host.Show());
		UIManager ui = Play.Find<UIManager>();
		ui.SetBGEffect("02");
		ui.SetBGEffect("12");
		Play.Do("wait 0.5");
		Assert.Contains("tutorial_1/text: \"Tutorial 2\"", Host.Show());
		Assert.DoesNotContain("tutorial_0", Host.Show());
		Play.Dodge();
		Assert.True(Play.ResultShown);
		Assert.Equal("result_perfect", Play.Find<ResultPopup>().titleSpr.spriteName);
		Assert.Contains("\"isCompleteTutorial\":true", PlayerPrefs.GetString("gameData"));
		Play.Do("click resultPopup/okBtn", "wait 2");
		Assert.Contains("listItem/focus", Host.Show());
		Assert.Single(Player.objects, g => g.name == "PopupManager");
		Assert.Equal(0, Player.errors);
	}
}
