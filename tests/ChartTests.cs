/*
 * Checks that a parsed chart fires its node, beat, value and end callbacks as playTime is
 * assigned, and that SetPlayTime skips earlier events. Parse builds one chart and hooks every
 * handler to append a token to a shared log, so each test compares the joined log.
 */
using System.Collections.Generic;
using Xunit;

public class ChartTests
{
	// BPM 60: a node is 4 s, a beat 1 s; values at 0.5, 3.5 and 5.5 s, off the beats.
	static BMSData Parse(List<string> log)
	{
		BMSData data = BMS_ParserManager.instance.parsing("#TITLE T\n#BPM 60\r\n#SYNC 0.5\n#PLAYER 1\n#00013:0002000000000003\n#00112:0000000A00000000\n");
		data.nodeHandler = n => log.Add("n" + n);
		data.beatHandler = first => log.Add(first ? "B" : "b");
		data.noteEventHandler = e => log.Add(string.Format("{0}:{1:X}:{2}:{3}:{4}", e.nodeIndex, e.key, e.channel, e.kc_idx, e.value));
		data.completeHandler = () => log.Add("end");
		return data;
	}

	[Fact]
	public void PlayTimeFiresNodesBeatsAndValuesInTimeOrder()
	{
		List<string> log = new List<string>();
		BMSData data = Parse(log);
		Assert.Equal(new object[] { 60f, 0.5f, 2, 4f }, new object[] { data.BPM, data.SYNC, data.totalNode, data.GetNodeStartTimeByIndex(1) });
		data.init();
		data.playTime = 3.6f;
		// At 3.6 s node 0, its four beats and both its values have fired, slots 1 and 7 showing as
		// the fourth field; node 1's value at 5.5 s has not.
		Assert.Equal("n0 B 0:13:1:1:02 b b b 0:13:1:7:03", string.Join(" ", log));
	}

	[Fact]
	public void SetPlayTimeSkipsWhatLiesBeforeAndTheEndFiresOnce()
	{
		List<string> log = new List<string>();
		BMSData data = Parse(log);
		data.SetPlayTime(4);
		data.playTime = 9;
		data.playTime = 20;
		Assert.Equal("n1 B b 1:12:1:3:0A b b end", string.Join(" ", log));
		// deltaTime is the jump of the last assignment: 20 minus 9 gives 11.
		Assert.Equal(11, data.deltaTime);
		log.Clear();
		data.init();
		data.playTime = 0.6f;
		// After init the same chart fires again from node 0, so init undoes the earlier skip and
		// the end.
		Assert.Equal("n0 B 0:13:1:1:02", string.Join(" ", log));
	}
}
