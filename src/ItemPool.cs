/*
 * Recycles item objects: Init prebuilds poolingCount inactive copies of orgItem parented under the
 * pool, GetItem hands out the oldest stored one and activates it, and ReturnItem parks an item
 * back. Init must run before GetItem or ReturnItem, since it creates the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemPool : MonoBehaviour {

	public GameObject orgItem;
	List<Item> poolingItemList;
	public int poolingCount = 10;

	// Use this for initialization
	void Awake(){
		_instance = this;
	}

	private static ItemPool _instance = null;
	public static ItemPool instance 
	{
		get { 
			return _instance;
		}
	}
	public void Init(){
		poolingItemList = new List<Item>();
		for (int i=0; i<poolingCount; i++) {
			ReturnItem(CreateItem ());
		}
	}
	public Item CreateItem(){
		GameObject newItem = Instantiate(orgItem);
		return newItem.GetComponent<Item>();
	}
	public Item GetItem(){
		Item retItem;
		if (poolingItemList.Count>0) {
			retItem = poolingItemList[0];
			poolingItemList.RemoveAt(0);
			retItem.gameObject.SetActive(true);
		}else{
			// An empty pool instantiates a fresh item instead of failing.
			retItem = CreateItem();
		}
		return retItem;
	}

	public void ReturnItem(Item item){
		poolingItemList.Add(item);
		item.transform.parent = transform;
		item.gameObject.SetActive(false);
	}


}
