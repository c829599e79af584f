using UnityEngine;
using Xunit;

public class JobTests
{
	[Fact]
	public void FirstStartPlaysTheTutorialSavesItsClearAndGoesBackToTheTitle()
	{
		// Nothing is saved, so the first start runs the tutorial.
		Play.Start(false);
		Play.Do("click startBtn", "wait 3");
		Assert.Contains("tutorial_0/text: \"Tutorial 1\"", Host.Show());
		Play.Dodge();
		Assert.True(Play.ResultShown);
		Assert.Equal("result_perfect", Play.Find<ResultPopup>().titleSpr.spriteName);
		Assert.Contains("\"isCompleteTutorial\":true", PlayerPrefs.GetString("gameData"));
		Play.Do("click resultPopup/okBtn", "wait 2");
		Assert.Contains("listItem/focus", Host.Show());
		Assert.Equal(0, Player.errors);
	}
}
