/*
 * Runs songs in the Game scene frame by frame to check how orbit spikes, checkpoints, items and
 * layer events behave. Game loads a song from the musicList resource in a given mode, then returns
 * the scene's BmsPlayer. Until and Laid let each test step to a play time and count what is laid
 * out. Every test ends with Player.errors at zero.
 */
using System.Linq;
using JsonFx.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class OrbitTests
{
	static BmsPlayer Game(int song, GameManager.GAME_MODE mode)
	{
		Play.Start();
		GameData.instance.selectedSong = JsonReader.Deserialize<SongInfo[]>(Resources.Load<TextAsset>("musicList").text)[song];
		GameData.instance.gameMode = mode;
		SceneManager.LoadScene("Game");
		// After LoadScene, two frames pass before the BmsPlayer is looked up, so the new scene is
		// loaded and running.
		Player.Frame();
		Player.Frame();
		return Play.Find<BmsPlayer>();
	}

	static void Until(BmsPlayer p, float t)
	{
		// Stops after 1200 frames, so a stalled player fails with its last play time instead of
		// hanging.
		for (int i = 0; i < 1200 && p.playTime < t; i++)
			Player.Frame();
		Assert.True(p.playTime >= t, "stuck at " + p.playTime);
	}

	static string Laid()
	{
		return Player.All<Spike>().Count() + " spikes, " + Player.All<Coin>().Count() + " coins";
	}

	// Song 1, 120 BPM: node 2 (4 s) has its checkpoint at 4.25 s, an outer spike at 4.5 s, an inner one at 5.5 s.
	[Fact]
	public void SpikesHurtOnTheirSideAndClassicRestartsFromTheCheckpointTillTheTenthHit()
	{
		BmsPlayer p = Game(1, GameManager.GAME_MODE.CLASSIC);
		Play.Do("press touchArea");
		// By 5.3 s the 4.25 s checkpoint of node 2 has passed, so startNode is 2.
		Until(p, 5.3f);
		Assert.Equal(2, GameManager.instance.startNode);
		int restarts = 0;
		// A drop in playTime between frames marks a restart; 20000 frames bounds the loop if no
		// result appears.
		for (float last = p.playTime, n = 0; !Play.ResultShown && n < 20000; last = p.playTime, n++)
		{
			Player.Frame();
			if (p.playTime >= last)
				continue;
			// Each restart lands at node 2's start (4 s), with its checkpoint marked cyan and the
			// character back outside.
			Assert.InRange(p.playTime, 4f, 4.1f);
			Assert.Equal(Color.cyan, Play.Find<OrbitSpikeCreator>().checkPoints[0].effect.color);
			Assert.False(Play.Find<CharAroundRotation>().isInner);
			restarts++;
		}
		// Nine restarts, then the tenth hit ends the run with the game-over title.
		Assert.Equal(9, restarts);
		Assert.Equal("result_gameover", Play.Find<ResultPopup>().titleSpr.spriteName);
		Assert.Equal(0, Player.errors);
	}

	// Song 3, 130 BPM: node 3 (5.54 s) has spikes at 0, 2/8 and 7/8 and, at 6.46 s, an outer item over 2 nodes;
	// node 4 (7.38 s) has 2 spikes and the layer event 9; node 5 has 3 spikes.
	[Fact]
	public void AnItemTurnsTheSpikesItCoversIntoCoinsAndTheLayerEventSetsItsNodesSpikes()
	{
		BmsPlayer p = Game(3, GameManager.GAME_MODE.FREEPLAY);
		Until(p, 6.3f);
		Assert.Equal("5 spikes, 0 coins", Laid());
		Until(p, 6.6f);
		Assert.Equal("0 spikes, 5 coins", Laid());
		// Only 2 of the 5 coins have a positive y scale.
		Assert.Equal(2, Player.All<Coin>().Count(c => c.coinObject.transform.localScale.y > 0));
		Assert.Equal(0, Player.errors);

		p = Game(3, GameManager.GAME_MODE.FREEPLAY);
		Play.Do("press touchArea");
		Until(p, 7.6f);
		Assert.Equal("5 spikes, 0 coins", Laid());
		Assert.Equal(new[] { 0, 0, 0, 9, 9 }, Player.All<Spike>().Select(s => s.gameObject.layer).OrderBy(l => l));
		Assert.Equal(0, Player.errors);
	}
}
