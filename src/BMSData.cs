/*
 * Holds one parsed chart and replays it by time. The parser adds notes, and Build merges them with
 * generated node, beat and end events into one time-sorted list. Build has to run after the last
 * AddNote and before play. Each set of playTime moves a cursor through that list, calling the
 * handler for every event reached. A node lasts 240/BPM seconds, or four beats.
 */
using UnityEngine;
using System.Collections.Generic;

public class BMSData {
	struct Ev {
		public float t;
		public int type, seq;	// type: 0 node, 1 beat, 2 note, 3 complete
		public NoteEventData note;
	}

	public string TITLE = string.Empty;
	public string ARTIST = string.Empty;
	public float BPM = 120;
	public float SYNC = 0;
	public int totalNode = 0;
	public float deltaTime = 0;

	public System.Action<int> nodeHandler;
	public System.Action<bool> beatHandler;
	public System.Action<NoteEventData> noteEventHandler;
	public System.Action completeHandler;

	List<NoteEventData> notes = new List<NoteEventData>();
	Dictionary<int, int> lineLength = new Dictionary<int, int>();
	List<Ev> events = new List<Ev>();
	int cursor = 0;
	float time = 0;

	public void AddNote(NoteEventData note, int count){
		notes.Add(note);
		// The key packs node and channel: node 3 with channel 0x11 gives 3*256+17 = 785. Parser
		// channels are two hex digits, so they fit in the low 8 bits.
		lineLength[note.nodeIndex << 8 | note.key] = count;
		totalNode = Mathf.Max(totalNode, note.nodeIndex + 1);
	}

	public float GetNotePosition(NoteEventData note){
		return (float)note.kc_idx / lineLength[note.nodeIndex << 8 | note.key];
	}

	/// <summary>
	/// At BPM 120, node 2 at fraction 0.5 falls at 2.5 * 240 / 120 = 5 seconds.
	/// </summary>
	float TimeAt(int node, float fraction){
		return (node + fraction) * 240f / BPM;
	}

	public float GetNodeStartTimeByIndex(int index){
		return index * 240f / BPM;
	}

	void Add(float t, int type, NoteEventData note){
		events.Add(new Ev { t = t, type = type, seq = events.Count, note = note });
	}

	public void Build(){
		for(int k = 0; k < totalNode; k++){
			Add(TimeAt(k, 0), 0, new NoteEventData(k, 0, 0, 0, null));
			for(int b = 0; b < 4; b++) Add(TimeAt(k, b / 4f), 1, new NoteEventData(k, 0, 0, b, null));
		}
		foreach(NoteEventData n in notes) Add(TimeAt(n.nodeIndex, GetNotePosition(n)), 2, n);
		Add(GetNodeStartTimeByIndex(totalNode), 3, new NoteEventData());
		// Equal times are ordered as node, beat, note, end, then by insertion order, because
		// List.Sort on its own is not stable.
		System.Comparison<Ev> order = (a, b) => a.t != b.t ? a.t.CompareTo(b.t) : a.type != b.type ? a.type - b.type : a.seq - b.seq;
		events.Sort(order);
		notes.Clear();
		// Notes are refilled in play order, so GetNodeNotes yields them by time.
		foreach(Ev e in events) if(e.type == 2) notes.Add(e.note);
	}

	public List<NoteEventData> GetNodeNotes(int nodeIndex){
		return notes.FindAll(n => n.nodeIndex == nodeIndex);
	}

	public void init(){
		SetPlayTime(0);
		deltaTime = 0;
	}

	// Moves to t: what lies before t is skipped, what lies at t fires on the next set of playTime.
	public void SetPlayTime(float t){
		time = t;
		cursor = 0;
		while(cursor < events.Count && events[cursor].t < t) cursor++;
	}

	public float playTime {
		get { return time; }
		set {
			deltaTime = value - time;
			time = value;
			// One large step fires every event it passes. Moving backwards fires nothing, since
			// only SetPlayTime rewinds the cursor.
			while(cursor < events.Count && events[cursor].t <= value){
				Ev e = events[cursor++];
				switch(e.type){
				case 0: if(nodeHandler != null) nodeHandler(e.note.nodeIndex); break;
				case 1: if(beatHandler != null) beatHandler(e.note.kc_idx == 0); break;
				case 2: if(noteEventHandler != null) noteEventHandler(e.note); break;
				case 3: if(completeHandler != null) completeHandler(); break;
				}
			}
		}
	}
}
