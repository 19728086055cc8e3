/*
 * Holds a tile's turn code and blinks its Glow children, hiding them 8 of every 30 frames.
 */
using UnityEngine;

public class RoadObj : MonoBehaviour {

	public int no;
	Transform mGlow;
	int cout;

	void Awake(){
		mGlow = transform.FindChild("Glow");
	}

	void Update(){
		cout ++;
		for(int x=0; x<mGlow.childCount; x++){

			mGlow.GetChild(x).gameObject.SetActive( ((cout %30) > 7));
		}
	}
}
