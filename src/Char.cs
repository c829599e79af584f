/*
 * Routes the player's 2D trigger contacts by tag: spikes deal damage, checkpoints record the
 * restart node, coins only play their vanish animation, and items also trigger their effect.
 */
using UnityEngine;

public class Char : MonoBehaviour {


	// Update is called once per frame
	void Update () {
	
	}



	void OnTriggerEnter2D(Collider2D col){
		if (col.tag == "Spike") {
			Spike sp = col.GetComponentInParent<Spike>();
			// Only a spike still marked active hurts, and its damage is a fixed 15.
			if (sp.isActive) {
				sp.ShowDisable();
				GameManager.instance.SetDemage(15);
			}
		}else if (col.tag == "CheckPoint") {
			GameManager.instance.SetCheckPoint();
			CheckPoint cp = col.GetComponentInParent<CheckPoint>();
			cp.Active();
		}else if (col.tag == "Coin") {
			Coin coin = col.GetComponentInParent<Coin>();
			coin.ShowDisable();
		}else if (col.tag == "Item") {
			Item item = col.GetComponentInParent<Item>();
			item.ShowDisable();
			GameManager.instance.SetItemEffect(item.index, item.nodeIndex);
		}
	}

}
