/*
 * Tests the title screen: the song wheel, lock rules, settings, song info, the back key and saved
 * progress. Each test starts through Play.Start, drives the host with commands, and then reads
 * Host.Show text or scene components. Printed captures console output, which is where OpenURL
 * lines show up. Focused gives the title of the one wheel item whose focus is active.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
	/// <summary>A later start whose wheel focuses the given song.</summary>
	static void StartOn(int song)
	{
		Play.Start(true, 10, song);
		Play.Do("wait 2");
	}

	/// <summary>Runs the commands and gives what they printed.</summary>
	static string Printed(params string[] commands)
	{
		// The console is restored in finally, so a failing command can't leave later tests writing
		// into this buffer.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { Play.Do(commands); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	/// <summary>
	/// Single throws unless exactly one item is focused, so this also checks for a single focus.
	/// </summary>
	static string Focused { get { return Player.All<SelectMusicItem>().Single(i => i.focus.gameObject.activeSelf).titleLabel.text; } }

	[Fact]
	public void LaterStartGoesToTheWheelSortedByLevelWithAPreview()
	{
		Play.Start();
		Play.Do("wait 2");
		// Eight songs arrive ascending by level, and the preview plays from 30 s or later.
		int[] levels = Play.Find<ArcScrollList>().GetAllData().Select(i => i.level).ToArray();
		Assert.Equal(8, levels.Length);
		Assert.Equal(levels.OrderBy(l => l), levels);
		Assert.Equal("Tutorial", Focused);
		Assert.Contains("playBtnPanel/PlayBtn", Host.Show());
		AudioSource preview = Play.Find<TitleUI>().audioSource;
		Assert.True(preview.isPlaying && preview.time >= 30);
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void LockedSongsHidePlayAndTellHowToUnlockTheLikeButtonUnlocksSix()
	{
		StartOn(6);
		string shown = Host.Show();
		// Song 6 is locked, so PlayBtn is hidden. Its like button opens a page, makes the song
		// playable, shows PlayBtn and removes unlockPnl.
		Assert.DoesNotContain("PlayBtn", shown);
		Assert.Contains("discriptLabel: \"Like our page to unlock this song.\"", shown);
		Assert.Contains("OpenURL https://fanpage.example/rhythmgame/", Printed("click FBLikeBtn"));
		Assert.True(GameData.instance.CheckIsPlayable(6));
		Assert.NotNull(Host.Find("PlayBtn"));
		Assert.Null(Host.Find("unlockPnl"));

		StartOn(7);
		// Song 7 needs a no-miss clear of Song 2, so it has neither PlayBtn nor a like button.
		Assert.Null(Host.Find("PlayBtn"));
		Assert.Null(Host.Find("FBLikeBtn"));
		Assert.Contains("\"Clear Song 2 with no miss to unlock this song.\"", Host.Show());
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void KoreanSystemLanguagePicksTheKoreanTexts()
	{
		string lang = Environment.GetEnvironmentVariable("LANG");
		// LANG is set only around the start, which is when texts are picked, and it is put back in
		// finally.
		Environment.SetEnvironmentVariable("LANG", "ko_KR.UTF-8");
		try { StartOn(7); }
		finally { Environment.SetEnvironmentVariable("LANG", lang); }
		Assert.Contains("\"Song 2를 노미스로 클리어하면 이 곡이 열립니다.\"", Host.Show());
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void WheelWrapsPastEitherEnd()
	{
		Play.Start();
		// Dragging up by 100 pixels moves focus from Tutorial to Song 5, index 5.
		Play.Do("wait 2", "drag musicSelectList 200 568 200 468", "wait 0.5");
		ArcScrollList list = Play.Find<ArcScrollList>();
		Assert.Equal("Song 5", Focused);
		Assert.Equal(5, list.selectedSongIndex);
		list.SelectPrevItem();
		Play.Do("wait 0.5");
		Assert.Equal(list.GetAllData()[6].title, Focused);
		// Eleven steps on an eight-entry wheel must pass an end, so landing on Song 2 shows that
		// it wraps.
		for (int i = 0; i < 11; i++)
		{
			list.SelectNextItem();
			Play.Do("wait 0.5");
		}
		Assert.Equal("Song 2", Focused);
		Assert.Equal(2, list.selectedSongIndex);
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void SettingsSaveButtonModeAnswerClearCacheScrollCreditsAndLinkMoreGames()
	{
		Play.Start();
		Play.Do("wait 2", "click settingBtn", "click buttonModeBtn");
		// The button-mode toggle is saved to the gameData pref at once.
		Assert.Contains("\"isButtonMode\":true", PlayerPrefs.GetString("gameData"));
		Play.Do("click clearCacheBtn");
		Assert.Contains("messageLabel: \"Coming soon.\"", Host.Show());
		Play.Do("click messagePopup/okBtn", "click createdBtn");
		Transform credits = Play.Find<CreatedPopup>().contentTransform;
		Play.Do("wait 2");
		float y = credits.localPosition.y;
		Play.Do("wait 2");
		// The credits content moves up between two waits 2 s apart, showing it scrolls.
		Assert.True(credits.localPosition.y > y);
		Play.Do("click createdPopup/closeBtn");
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=examplestudio", Printed("click moregamesBtn"));
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void SongInfoShowsTheFocusedSongAndItsLinksOpen()
	{
		StartOn(1);
		Play.Do("click songInfoBtn");
		string shown = Host.Show();
		foreach (string s in new[] { "songLabel: \"Song 1\"", "artistLabel: \"Artist B\"", "noteCreaterLabel: \"Charter B\"", "youtubeBtn", "noteCreateSnsBtn" })
			Assert.Contains("songInfoPopup/" + s, shown);
		Assert.Contains("OpenURL https://artist.example.com/b", Printed("click artistSnsBtn"));

		StartOn(2);
		Play.Do("click songInfoBtn");
		Assert.Contains("songInfoPopup/songLabel: \"Song 2\"", Host.Show());
		// Song 2 has no youtube link, so that button is absent.
		Assert.Null(Host.Find("youtubeBtn"));
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void BackKeyClosesTheOpenPopupElseAsksToQuitAndOkSavesAndQuits()
	{
		Play.Start();
		// Escape closes popups one at a time, topmost first: song info, credits, settings. Only
		// with none open does it ask to quit.
		Play.Do("wait 2", "click songInfoBtn", "key escape");
		Assert.Null(Host.Find("songInfoPopup"));
		Play.Do("click settingBtn", "click createdBtn", "key escape");
		Assert.Null(Host.Find("createdPopup"));
		Play.Do("key escape");
		Assert.Null(Host.Find("settingPopup"));
		Play.Do("key escape");
		Assert.Contains("messageLabel: \"Quit the game?\"", Host.Show());
		Play.Do("key escape");
		// Escape on the quit prompt closes it without quitting.
		Assert.Null(Host.Find("messagePopup"));
		Assert.False(Application.quitRequested);
		// The crystal count is changed before OK, so finding 7 in gameData shows that OK saves
		// before quitting.
		GameData.instance.crystal = 7;
		Play.Do("key escape", "click messagePopup/okBtn");
		Assert.True(Application.quitRequested);
		Assert.Contains("\"crystal\":7", PlayerPrefs.GetString("gameData"));
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void ProgressIsKeptAcrossStarts()
	{
		Play.Start(true, 3);
		// Starting with 3 crystals, the test likes, drags down to another song and starts play;
		// the later checks show song 2 was played once and cost one crystal.
		Play.Do("wait 2", "click likeFB", "drag musicSelectList 200 568 200 668", "wait 0.5", "click PlayBtn", "click cancelBtn", "wait 1");
		Assert.NotNull(Play.Find<BmsPlayer>());
		// Reset reuses the current data path rather than a new temp directory, so saved prefs
		// survive into the second start.
		Player.Reset(Application.persistentDataPath);
		Host.Start();
		Play.Do("wait 2");
		Assert.Contains("crystalDisplayer/label: \" x 2\"", Host.Show());
		Assert.True(GameData.instance.CheckIsPlayable(6));
		Assert.Equal(1, GameData.instance.GetPlayMusic(2).playCount);
		Assert.Equal(0, Player.errors);
	}
}
