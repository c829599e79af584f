/*
 * Places each chart node's notes on a circle split into two halves, with node k always drawn on
 * half k % 2, so each half holds one node at a time. For each half it keeps the pooled spikes,
 * coins and items it placed, plus that half's checkpoint. SetBMS must run before SetNodeIndex,
 * because placing reads the chart. ChangeSpikeToCoin and SetSpikeNodeLayer record per-node
 * overrides. Those overrides change the objects on screen now, and SetNodeIndex applies them to
 * nodes placed later.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class OrbitSpikeCreator : MonoBehaviour {
	// One checkpoint per half of the circle.
	public CheckPoint[] checkPoints;

	BMSData bms;
	/// <summary>
	/// Node index currently drawn on each half, or -1 when that half is empty.
	/// </summary>
	int[] halfNode = {-1, -1};
	List<Spike>[] spikes = {new List<Spike>(), new List<Spike>()};
	List<Coin>[] coins = {new List<Coin>(), new List<Coin>()};
	List<Item>[] items = {new List<Item>(), new List<Item>()};
	HashSet<int> coinNodes = new HashSet<int>();
	Dictionary<int, int> layers = new Dictionary<int, int>();

	public void SetBMS(BMSData data){
		// Each play (a retry too) starts with no item taken and no layer changed.
		bms = data;
		coinNodes.Clear();
		layers.Clear();
	}

	public void SetNodeIndex(int k){
		SetNodeIndex(k, false);
	}

	public void SetNodeIndex(int k, bool isRetry){
		int h = k % 2;
		// Placing node k first returns everything node k-2 left on this half to the pools. This
		// happens before the bounds check, so past the last node the half stays empty.
		Clear(h);
		if(k >= bms.totalNode) return;
		halfNode[h] = k;
		foreach(NoteEventData n in bms.GetNodeNotes(k)){
			// Each half spans 180 degrees and half 1 is offset by 180; for example, h = 1 and a
			// note position of 0.5 give -(1.5) * 180 = -270.
			float a = -(h + bms.GetNotePosition(n)) * 180;
			if(n.key == 0x12 || n.key == 0x14){
				if(coinNodes.Contains(k)){
					AddCoin(h, a, n.key == 0x12);
				}else{
					Spike s = Put(SpikePool.instance.GetSpike(), a);
					s.isOut = n.key == 0x12;
					s.Show();
					int l;
					// A layer stored by SetSpikeNodeLayer for this node wins. Otherwise the
					// template's layer is used, which resets any layer a reused pooled spike still
					// carries.
					s.gameObject.layer = layers.TryGetValue(k, out l) ? l : SpikePool.instance.orgSpike.layer;
					spikes[h].Add(s);
				}
			}else if(n.key == 0x15){
				// Items lie on the outer side; index is the value's place in its line.
				Item it = Put(ItemPool.instance.GetItem(), a);
				it.index = n.kc_idx;
				it.nodeIndex = k;
				it.isOut = true;
				// Stops tweens left on the pooled object before it fades in again.
				it.itemObject.transform.DOKill();
				it.ShowFade();
				items[h].Add(it);
			}else if(n.key == 0x16){
				CheckPoint cp = checkPoints[h];
				cp.show();
				cp.transform.localEulerAngles = new Vector3(0, 0, a);
				if(isRetry) cp.Active();
			}
		}
	}

	public void ChangeSpikeToCoin(int index, int nodeIndex){
		int count = 0;
		// Takes the count from the 0x15 note with the matching kc_idx, and the last match wins. No
		// match leaves 0, so no node is marked; a non-numeric value makes int.Parse throw.
		foreach(NoteEventData n in bms.GetNodeNotes(nodeIndex)){
			if(n.key == 0x15 && n.kc_idx == index) count = int.Parse(n.value);
		}
		// For example, nodeIndex 10 with count 3 marks nodes 10, 11 and 12.
		for(int i = nodeIndex; i < nodeIndex + count; i++) coinNodes.Add(i);
		for(int h = 0; h < 2; h++){
			if(!coinNodes.Contains(halfNode[h])) continue;
			foreach(Spike s in spikes[h]){
				// Each coin reuses the spike's z angle and side, so it appears exactly where the
				// spike was.
				AddCoin(h, s.transform.localEulerAngles.z, s.isOut);
				SpikePool.instance.ReturnSpike(s);
			}
			spikes[h].Clear();
		}
	}

	public void SetSpikeNodeLayer(int nodeIndex, int layer){
		layers[nodeIndex] = layer;
		// Live spikes change only if this node is on screen now; otherwise the stored layer
		// applies when the node is placed.
		if(halfNode[nodeIndex % 2] != nodeIndex) return;
		foreach(Spike s in spikes[nodeIndex % 2]) s.gameObject.layer = layer;
	}

	public void ClearOrbit(){
		Clear(0);
		Clear(1);
	}

	void Clear(int h){
		foreach(Spike s in spikes[h]) SpikePool.instance.ReturnSpike(s);
		foreach(Coin c in coins[h]) CoinPool.instance.ReturnCoin(c);
		foreach(Item it in items[h]) ItemPool.instance.ReturnItem(it);
		spikes[h].Clear();
		coins[h].Clear();
		items[h].Clear();
		checkPoints[h].hide();
		halfNode[h] = -1;
	}

	void AddCoin(int h, float angle, bool isOut){
		Coin c = Put(CoinPool.instance.GetCoin(), angle);
		c.isOut = isOut;
		c.coinObject.transform.DOKill();
		c.ShowFade();
		coins[h].Add(c);
	}

	T Put<T>(T c, float angle) where T : Component {
		c.transform.parent = transform;
		c.transform.localPosition = Vector3.zero;
		c.transform.localScale = Vector3.one;
		c.transform.localEulerAngles = new Vector3(0, 0, angle);
		return c;
	}
}
