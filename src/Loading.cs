/*
 * Shows a full-screen GUITexture overlay named Loading at half opacity and fades it out after
 * closing. OpenLoading keeps the object across scene loads. CloseLoading starts a three-second
 * fade, after which Update hides and destroys the object.
 */
using UnityEngine;

public class Loading : MonoBehaviour{
	public static void OpenLoading() {
		GameObject PopObj = GameObject.Find("Loading");
		if(PopObj) {
			DontDestroyOnLoad(PopObj);
			
			Loading pop = PopObj.GetComponent<Loading>();
			pop.DoOpenLoading();
		}
	}
	
	public static void CloseLoading() {
		GameObject PopObj = GameObject.Find("Loading");
		if(PopObj) {
			Loading pop = PopObj.GetComponent<Loading>();
			pop.DoCloseLoading();
		}
	}
	
	private void DoOpenLoading() {
		Rect tmpRect = guiTexture.pixelInset;
        tmpRect.x = -Screen.width/2;
	    tmpRect.y = -Screen.height/2;
       	tmpRect.width = Screen.width;
      	tmpRect.height = Screen.height;
        guiTexture.pixelInset = tmpRect;
		
		guiTexture.enabled = true;
		
		Color c = guiTexture.color;
		c.a = 0.5f;
		guiTexture.color = c;
		
		CloseTime = Time.time + 4.0f;
		IsClose = false;
	}
	
	private void DoCloseLoading() {
		CloseTime = Time.time + 3.0f;
		IsClose = true;
	}
	
	bool IsClose = false;
	float CloseTime = 0;
	void Start () {
		guiTexture.enabled = false;
	}
	
	void Update () {
		if(IsClose == false) return;
		
		Color c = guiTexture.color;
		// Alpha starts at 3/8 = 0.375 and reaches 0 at CloseTime.
		c.a = (CloseTime-Time.time)/8;
		guiTexture.color = c;
		
		if(Time.time > CloseTime) {
			guiTexture.enabled = false;
			Destroy(gameObject, 0.2f);
		}
	}
}
