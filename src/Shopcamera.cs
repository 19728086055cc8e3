/*
 * Keeps the screen awake, and only on the shop screen orbits the car at 5 degrees per second while
 * facing it.
 */
using UnityEngine;

public class Shopcamera : MonoBehaviour {
	public Transform car;

	void Awake ()
	{
		 
		Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
	}
	
	
	void Update ()
	{ 

		if(M.Scr == M.ScrGame.SHOP){
			transform.LookAt(car);
		transform.RotateAround(car.transform.position, Vector3.up, Time.deltaTime * 5);
		}

	}
}
