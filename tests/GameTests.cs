/*
 * Drives the whole game through a host harness: Play.Start begins at the title, Play.Do runs
 * scripted clicks, presses, keys and waits, Player.Frame steps one frame and Host.Show dumps the
 * visible UI text. The tests cover paying crystals or waiting to play, play on song 2 with spikes,
 * checkpoints, items and lives, each result popup with retry and give-up, the pause popup's sync
 * and button mode, the damage rule of each game mode, and a refused retry. Every test ends by
 * checking that Player.errors stayed 0.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>A later start with the wheel on the song and the crystals given.</summary>
	static void StartOn(int song, int crystal)
	{
		Play.Start(true, crystal, song);
		Play.Do("wait 2");
	}

	/// <summary>Plays the song from the title without the pro licence, paying a crystal.</summary>
	static void Game(int song, int crystal = 10)
	{
		StartOn(song, crystal);
		Play.Do("click PlayBtn", "click cancelBtn", "wait 0.1");
	}

	static BmsPlayer Bms { get { return Play.Find<BmsPlayer>(); } }
	static CharAroundRotation Char { get { return Play.Find<CharAroundRotation>(); } }
	static string Result { get { return Play.ResultShown ? Play.Find<ResultPopup>().titleSpr.spriteName : null; } }

	/// <summary>Runs frames till the play time reaches t, the game restarts or the result shows; true on a restart.</summary>
	static bool Until(float t)
	{
		// The 6000-frame cap stops the loop when play time never reaches t; a restart shows as
		// play time falling below the previous frame's value.
		for (float last = Bms.playTime, n = 0; Bms.playTime < t && !Play.ResultShown && n < 6000; last = Bms.playTime, n++)
		{
			Player.Frame();
			if (Bms.playTime < last)
				return true;
		}
		return false;
	}

	[Fact]
	public void WithoutTheLicenceACrystalPlaysElseTheShopOrTheWait()
	{
		StartOn(1, 1);
		Play.Do("click PlayBtn");
		// With one crystal the licence prompt offers to spend it; cancelling pays it, leaving 0 at
		// the check below.
		Assert.Contains("messageLabel: \"Get the Pro license? Cancel: use 1 crystal.\"", Host.Show());
		Play.Do("click cancelBtn", "wait 0.1");
		Assert.NotNull(Play.Find<GameManager>());
		Assert.Equal(0, GameData.instance.crystal);

		StartOn(1, 0);
		Play.Do("click PlayBtn", "click cancelBtn");
		Assert.Contains("messageLabel: \"Not enough crystals. OK: shop, Cancel: wait to play.\"", Host.Show());
		Play.Do("click messagePopup/okBtn");
		Assert.True(PopupManager.instance.shopPopup.isShow);
		// With no crystal, cancelling the licence prompt and then the shop offer chooses to wait:
		// playBtn is still absent after 40 s and there 0.6 s later, and that play takes no
		// crystal.
		Play.Do("click shopPopup/closeBtn", "click PlayBtn", "click cancelBtn", "click cancelBtn", "wait 40");
		Assert.Null(Play.Find<GameManager>());
		Assert.Null(Host.Find("playBtn"));
		Play.Do("wait 0.6", "click playBtn", "wait 0.1");
		Assert.NotNull(Play.Find<GameManager>());
		Assert.Equal(0, GameData.instance.crystal);
		Assert.Equal(0, Player.errors);
	}

	// Song 2, 125 BPM, nodes of 1.92 s: camera event 11 at 1.92 s; node 2 has its checkpoint at 4.08 s and an outer
	// spike at 4.8 s; node 3 spikes at 5.76 s (outer) and 6.72 s (inner); node 4 an item over nodes 4-5 at 8.16 s and
	// an outer spike at 8.64 s; node 7 an outer spike at 13.44 s after node 6's checkpoint.
	[Fact]
	public void TheGameSwitchesSidesHurtsOnSpikesKeepsCheckpointsTurnsSpikesToCoinsAndEndsWhenLivesRunOut()
	{
		Game(2);
		HPGauge hp = Play.Find<HPGauge>();
		float low = 1, high = 0;
		// Frame() runs in the increment, so the bar is sampled over 30 frames; it must move by 2
		// to 3 percent while hp stays 82.
		for (int i = 0; i < 30; i++, Player.Frame())
		{
			low = System.Math.Min(low, hp.progress.value);
			high = System.Math.Max(high, hp.progress.value);
		}
		Assert.InRange(high - low, 0.02f, 0.03f);
		Assert.Equal(82, hp.hp);
		Assert.False(Until(2.1f));
		Assert.Equal(84, hp.hp);
		// The camera event at 1.92 s has zoomed the game camera in.
		Assert.InRange(Play.Find<UIManager>().gameCamera.orthographicSize, 1.05f, 1.06f);
		Assert.False(Until(4.2f));
		// Passing node 2's checkpoint at 4.08 s makes node 2 the restart point.
		Assert.Equal(2, GameManager.instance.startNode);
		// Moving inside dodges the outer spikes at 4.8 and 5.76 s; the next press moves back out
		// before the inner spike at 6.72 s.
		Play.Do("press touchArea");
		Assert.True(Char.isInner);
		Assert.False(Until(6.2f));
		Play.Do("press touchArea");
		Assert.False(Char.isInner);
		Assert.False(Until(9));
		// The item at 8.16 s has turned the outer spikes of nodes 4 and 5 into coins, which fade.
		Assert.DoesNotContain(Player.All<Spike>(), s => s.isActive && s.isOut);
		Assert.Contains(Player.All<Coin>(), c => c.sprite.color.a < 1);
		// Staying outside, the outer spike at 13.44 s costs a life and play restarts at node 6's
		// checkpoint: 6 × 1.92 = 11.52 s.
		Assert.True(Until(14));
		Assert.InRange(Bms.playTime, 11.5f, 11.6f);
		// Each further Until runs to the next restart, at most 20 times, until the lives run out.
		for (int i = 0; i < 20 && !Play.ResultShown; i++)
			Until(99);
		Assert.Equal("result_gameover", Result);
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void ResultsClearPerfectGameOverWithARetryGiveUpAndShop()
	{
		Game(2);
		// A clean run gives perfect, shows no retry, and marks song 2 no-miss with song 7
		// playable.
		Play.Dodge();
		Assert.Equal("result_perfect", Result);
		Assert.Null(Host.Find("retryBtn"));
		Assert.True(GameData.instance.CheckIsNomiss(2) && GameData.instance.CheckIsPlayable(7));
		Play.Do("click resultPopup/okBtn", "wait 2", "click PlayBtn", "click cancelBtn", "wait 0.1");
		// Until returning true means a restart before 5 s, so this run was hit and can only clear.
		Assert.True(Until(5));
		Play.Dodge();
		Assert.Equal("result_clear", Result);
		Play.Do("click resultPopup/shopBtn");
		Assert.True(PopupManager.instance.shopPopup.isShow);
		Play.Do("click shopPopup/closeBtn", "click resultPopup/okBtn", "wait 2", "click PlayBtn", "click cancelBtn", "wait 0.1");
		// Three plays from 10 crystals, one crystal each, leave 7.
		Assert.Equal(7, GameData.instance.crystal);
		GameData.instance.gameMode = GameManager.GAME_MODE.HARDCODE;
		Until(5);
		Assert.Equal("result_gameover", Result);
		Assert.Contains("crystalDisplayer/label: \" x 7\"", Host.Show());
		// A retry costs one crystal, 7 to 6, and resumes at node 2's start, 2 × 1.92 = 3.84 s, the
		// checkpoint passed at 4.08 s.
		Play.Do("click retryBtn");
		Assert.Equal(6, GameData.instance.crystal);
		Assert.Null(Result);
		Assert.True(Bms.audioSource.isPlaying);
		Assert.InRange(Bms.playTime, 3.8f, 3.9f);
		Until(5);
		Assert.Equal("result_gameover", Result);
		Play.Do("click resultPopup/giveupBtn", "wait 2");
		Assert.NotNull(Play.Find<TitleUI>());
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void PauseSetsSyncAndButtonModeContinuesAfterACountdownOrGivesUp()
	{
		Game(1);
		Play.Do("wait 1", "click pauseBtn");
		Assert.False(Bms.audioSource.isPlaying);
		Assert.Contains("syncLabel: \"+0.00\"", Host.Show());
		// Each up or down click moves the user sync by 0.01.
		Play.Do("click upBtn");
		Assert.Contains("syncLabel: \"+0.01\"", Host.Show());
		Assert.Equal(0.01f, GameData.instance.userSync);
		Play.Do("click downBtn", "click downBtn");
		Assert.Contains("syncLabel: \"-0.01\"", Host.Show());
		Assert.Equal(-0.01f, GameData.instance.userSync);
		Assert.Null(Host.Find("buttonGroup"));
		// Continue starts a countdown: the label shows 2 after 1 s and the music stays off until
		// it ends.
		Play.Do("click buttonMode", "click contineuBtn", "wait 1");
		Assert.True(GameData.instance.isButtonMode);
		Assert.Contains("countdownLabel: \"2\"", Host.Show());
		Assert.False(Bms.audioSource.isPlaying);
		// In button mode innerBtn and outBtn take the place of touchArea.
		Play.Do("wait 2.1", "press innerBtn");
		Assert.True(Bms.audioSource.isPlaying);
		Assert.True(Char.isInner);
		Play.Do("press outBtn");
		Assert.False(Char.isInner);
		// The Escape key opens the pause popup.
		Play.Do("key escape", "click pausePopup/giveupBtn", "wait 2");
		Assert.NotNull(Play.Find<TitleUI>());
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void EachModeHasItsDamageRule()
	{
		Game(1);
		GameData.instance.gameMode = GameManager.GAME_MODE.NOMAL;
		HPGauge hp = Play.Find<HPGauge>();
		int before = hp.hp;
		// In NOMAL mode damage comes off hp, and the game ends only when hp runs out.
		GameManager.instance.SetDemage(15);
		Assert.Equal(before - 15, hp.hp);
		Assert.Null(Result);
		GameManager.instance.SetDemage(100);
		Play.Do("wait 0.1");
		Assert.Equal("result_gameover", Result);

		Game(1);
		Until(1);
		// In the mode the second game starts in, each call without an amount sends play back under
		// 0.5 s until the tenth ends the game.
		for (int i = 1; i < 10; i++)
		{
			GameManager.instance.SetDemage();
			Play.Do("wait 0.1");
			Assert.Null(Result);
			Assert.True(Bms.playTime < 0.5f);
		}
		GameManager.instance.SetDemage();
		Play.Do("wait 0.1");
		Assert.Equal("result_gameover", Result);

		Game(1);
		GameData.instance.gameMode = GameManager.GAME_MODE.HARDCODE;
		// In HARDCODE mode any damage ends the game.
		GameManager.instance.SetDemage(1);
		Play.Do("wait 0.1");
		Assert.Equal("result_gameover", Result);

		Game(1);
		GameData.instance.gameMode = GameManager.GAME_MODE.FREEPLAY;
		hp = Play.Find<HPGauge>();
		before = hp.hp;
		// In FREEPLAY mode damage leaves hp alone and play goes on.
		GameManager.instance.SetDemage(1000);
		Assert.Equal(before, hp.hp);
		Play.Do("wait 0.1");
		Assert.Null(Result);
		Assert.True(Bms.audioSource.isPlaying);
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void ARetryWithNoCrystalLeftIsRefused()
	{
		Game(2, 1);
		GameData.instance.gameMode = GameManager.GAME_MODE.HARDCODE;
		Until(5);
		// The single crystal was spent to start, so the retry is refused, the shop is offered and
		// the result stays.
		Play.Do("click retryBtn");
		Assert.Contains("messageLabel: \"Not enough crystals. OK: shop, Cancel: wait to play.\"", Host.Show());
		Assert.Equal("result_gameover", Result);
		Assert.Equal(0, GameData.instance.crystal);
		// Waiting 41 s brings back playBtn, which plays without a crystal.
		Play.Do("click cancelBtn", "wait 41", "click playBtn", "wait 0.1");
		Assert.Null(Result);
		Assert.True(Bms.audioSource.isPlaying);
		Assert.Equal(0, Player.errors);
	}
}
