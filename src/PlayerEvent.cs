/*
 * Tags a hit-box with a numeric Type chosen from its object name, and marks the parent's
 * PlayerData as out of bounds when the box enters the GameBound trigger.
 */
using UnityEngine;

public class PlayerEvent : MonoBehaviour {
	  
	public GameObject MyParent;
	public int Type=0;
	private PlayerData 	me; 

     // Use this for initialization	
	public void Start () {
		if(MyParent== null)	return;
		me = MyParent.GetComponent<PlayerData>();
		if(me == null)	return;
		
		// Codes: head 3, hands 4 and 5, feet 6 and 7, Training 9, everything else 1.
		if(gameObject.name == "Box_Head"){
			Type = 3;
		}else if(gameObject.name == "Box_Hand_L"){
			Type = 4;
		}else if(gameObject.name == "Box_Hand_R"){
			Type = 5;
		}else if(gameObject.name == "Box_Foot_L"){
			Type = 6;
		}else if(gameObject.name == "Box_Foot_R"){
			Type = 7;
		}else if(gameObject.name == "Box_Body" && Type != 1){
			Type = 1;
			// The body box gets a gravity-free Rigidbody and a trigger collider so that trigger
			// events fire for it.
			Rigidbody rigid=gameObject.AddComponent<Rigidbody>();
			rigid.useGravity=false;
			Collider boxCollider = gameObject.GetComponent<Collider>();
			boxCollider.isTrigger = true;
		}else if(gameObject.name.IndexOf("Training")>=0){
			Type = 9;
		}else{
			Type = 1;
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(MyParent== null)	return;
		if(me == null)	return;
		
		if(other.gameObject.name == "GameBound"){
			me.IsOutBound = true;
		}
	}
}
