/*
 * Holds display data for one song entry; the constructor takes title and artist and sets every
 * other field to a fixed default.
 */
using UnityEngine;

public struct MusicSelectInfo {
	public string title;
	public string artist;
	public float bpm;
	public int rank;
	public int level;
	public bool isClear;
	public bool isNomiss;
	public int songIndex;
	public string icon;

	public MusicSelectInfo(string _title, string _artist){
		title = _title;
		artist = _artist;
		bpm = 120f;
		rank = 0;
		level = 0;
		isClear = false;
		isNomiss = false;
		songIndex = 0;
		icon = "NCS";
	}
}
