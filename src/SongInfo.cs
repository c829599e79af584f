/*
 * Plain data classes: MusicPackage names a versioned package that is enabled by default, and
 * SongInfo describes one song's metadata, asset paths and unlock state.
 */
using UnityEngine;

public class MusicPackage{
	public string packageName;
	public int version;
	public bool isEnable = true;
}

public class SongInfo{
	
	public int index;
	public int level;
	public string songName;
	public string artist;
	public string bmsArtist;
	public float bpm;
	public string youtubeLink = string.Empty;
	public string artistLink = string.Empty;
	public string bmsArtistLink = string.Empty;
	public string audioPath;
	public string bmsPath;
	public string bundlepackageName;
	public string iconPath;

	public string unlockMission;
	public bool isUnlock;

}
