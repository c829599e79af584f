/*
 * Groups one note event's fields; the constructor copies each argument, including kc_idx and the
 * raw string value, unchanged.
 */
using UnityEngine;

public struct NoteEventData {
	public int nodeIndex;
	public int channel;
	public int key;
	public int kc_idx;
	public string value;

	public NoteEventData(int _nodeIndex, int _channel, int _key, int _kc_idx, string _value){
		nodeIndex = _nodeIndex;
		channel = _channel;
		key = _key;
		kc_idx = _kc_idx;
		value = _value;
	}
}
