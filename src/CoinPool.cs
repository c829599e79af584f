/*
 * Pools inactive coin objects under this component. Awake publishes the instance, and Init must
 * run before GetCoin or ReturnCoin.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinPool : MonoBehaviour {
	
	public GameObject orgCoin;
	
	List<Coin> poolingCoinList;
	
	public int poolingCount = 50;
	
	static CoinPool _instance = null;
	public static CoinPool instance{
		get{
			return _instance;
		}
	} 
	
	void Awake(){
		_instance = this;
	}
	
	public void Init(){
		poolingCoinList = new List<Coin>();
		for(int i=0; i<poolingCount ;i++){
			ReturnCoin(CreateCoin());
		}
		
		
	}
	
	
	public Coin CreateCoin(){
		GameObject newCoin = Instantiate(orgCoin);
		
		return newCoin.GetComponent<Coin>();
	}
	

	/// <summary>
	/// Takes from the front of the pool and reactivates the coin. An empty pool instantiates a new
	/// one instead.
	/// </summary>
	public Coin GetCoin(){
	
		Coin coin;
		if(poolingCoinList.Count>0){
			coin = poolingCoinList[0];
			poolingCoinList.RemoveAt(0);
			coin.gameObject.SetActive(true);
		}else{

			coin = CreateCoin();
		}
		
		return coin;
	}
	
	public void ReturnCoin(Coin coin){
		
		poolingCoinList.Add(coin);
	
		// A returned coin is reparented under the pool and hidden until reused.
		coin.transform.parent = transform;
		coin.gameObject.SetActive(false);
	}
}
