/*
 * Spins the object about its z axis at speed degrees per second, independent of frame rate.
 */
using UnityEngine;

public class RotateSpr : MonoBehaviour 
{
	public float speed = 10;

	void Start () 
	{
	
	}
	

	void Update () 
	{
		this.transform.Rotate(Vector3.forward, Time.deltaTime * speed);
	}

}
