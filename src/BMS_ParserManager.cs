/*
 * Turns chart text into a built BMSData. Lines like #NNNCC:pairs become notes, #NAME value lines
 * set title, artist, BPM or sync, and all other lines are skipped. The parameterless parsing reads
 * bmsString, which must be set first.
 */
using UnityEngine;
using System.Globalization;

public class BMS_ParserManager {
	static BMS_ParserManager _instance;
	public static BMS_ParserManager instance {
		get {
			if(_instance == null) _instance = new BMS_ParserManager();
			return _instance;
		}
	}

	public TextAsset bmsString;

	public BMSData parsing(){
		return parsing(bmsString.text);
	}

	public BMSData parsing(string text){
		BMSData data = new BMSData();
		foreach(string raw in text.Split('\n')){
			string line = raw.Trim();
			if(!line.StartsWith("#")) continue;
			int colon = line.IndexOf(':');
			// A colon at index 6 marks a note line. For example, #00211:0001 gives node 2, channel
			// 0x11 and two slots; 00 is empty, so slot 1 alone becomes a note, halfway through
			// node 2.
			if(colon == 6){
				int node = int.Parse(line.Substring(1, 3));
				string cc = line.Substring(4, 2);
				string values = line.Substring(7);
				int n = values.Length / 2;
				for(int i = 0; i < n; i++){
					string v = values.Substring(i * 2, 2);
					if(v == "00") continue;
					data.AddNote(new NoteEventData(node, System.Convert.ToInt32(cc.Substring(0, 1), 16), System.Convert.ToInt32(cc, 16), i, v), n);
				}
				continue;
			}
			int sp = line.IndexOf(' ');
			if(sp < 0) continue;
			string val = line.Substring(sp + 1).Trim();
			switch(line.Substring(1, sp - 1).ToUpperInvariant()){
			case "TITLE": data.TITLE = val; break;
			case "ARTIST": data.ARTIST = val; break;
			case "BPM": data.BPM = float.Parse(val, CultureInfo.InvariantCulture); break;
			case "SYNC": data.SYNC = float.Parse(val, CultureInfo.InvariantCulture); break;
			}
		}
		data.Build();
		return data;
	}
}
