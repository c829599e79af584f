using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Runs the game through the host's scenes and commands, as a person at the host would, with prefs of its own.</summary>
static class Play
{
	/// <summary>A start with nothing saved, or, after tutorialDone, with the tutorial cleared, crystals as given and
	/// the wheel to focus the given song.</summary>
	public static void Start(bool tutorialDone = true, int crystal = 10, int song = 0)
	{
		Player.Reset(Directory.CreateTempSubdirectory().FullName);
		if (tutorialDone)
		{
			GameData.instance.isCompleteTutorial = true;
			GameData.instance.crystal = crystal;
			GameData.instance.selectedSong = new SongInfo { index = song };
			GameData.instance.SaveData();
		}
		Host.Start();
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Assert.Equal("", Host.Command(command));
	}

	public static T Find<T>() where T : Component
	{
		return Object.FindObjectOfType<T>();
	}

	public static bool ResultShown { get { return Find<ResultPopup>() != null && Find<ResultPopup>().transform.localPosition.x == 0; } }

	/// <summary>Plays up to the result: before each spike comes, taps so that the character is on the other side.</summary>
	public static void Dodge(float seconds = 60)
	{
		for (int i = 0; i < seconds * 60 && !ResultShown; i++)
		{
			CharAroundRotation ch = Find<CharAroundRotation>();
			float at = ch.transform.localEulerAngles.z;
			Spike next = Player.All<Spike>().Where(s => s.isActive)
				.OrderBy(s => (at - s.transform.localEulerAngles.z + 360) % 360).FirstOrDefault();
			if (next != null && (at - next.transform.localEulerAngles.z + 360) % 360 < 30 && ch.isInner != next.isOut)
				Do("press touchArea");
			else
				Player.Frame();
		}
	}
}
