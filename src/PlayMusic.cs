/*
 * Holds one song's per-player progress: unlock and clear flags plus counts.
 */
using UnityEngine;

public class PlayMusic {
	public int index;
	public bool isUnlocked;
	public bool isCleared;
	public bool isNomissCleared;
	public int clearCount;
	public int playCount;
}
