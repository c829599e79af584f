/*
 * Uses the same pooling scheme as items, with 50 spikes by default: Init fills the list with
 * inactive spikes parented here, GetSpike reuses the oldest one or instantiates a new one when the
 * list is empty, and ReturnSpike deactivates and stores a spike.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpikePool : MonoBehaviour {

	public GameObject orgSpike;
	List<Spike> poolingSpikeList;
	public int poolingCount = 50;

	// Use this for initialization
	void Awake(){
		_instance = this;
	}

	private static SpikePool _instance = null;
	public static SpikePool instance 
	{
		get { 
			return _instance;
		}
	}

	public void Init(){
		poolingSpikeList = new List<Spike>();
		for (int i=0; i<poolingCount; i++) {
			ReturnSpike(CreateSpike ());
		}
	}
	public Spike CreateSpike(){
		GameObject newspike = Instantiate(orgSpike);
		return newspike.GetComponent<Spike>();
	}
	public Spike GetSpike(){
		Spike retSpike;
		if (poolingSpikeList.Count>0) {
			retSpike = poolingSpikeList[0];
			// Taking from the front while returns are added at the back reuses spikes in the order
			// they were returned.
			poolingSpikeList.RemoveAt(0);
			retSpike.gameObject.SetActive(true);
		}else{
			retSpike = CreateSpike();
		}
		return retSpike;
	}

	public void ReturnSpike(Spike sp){
		poolingSpikeList.Add(sp);
		sp.transform.parent = transform;
		sp.gameObject.SetActive(false);
	}


}
