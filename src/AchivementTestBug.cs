/*
 * A Unity component whose Start and OnGUI handlers both have empty bodies.
 */
using UnityEngine;

public class AchivementTestBug : MonoBehaviour {
    int count;

    string key = string.Empty;
    string num = string.Empty;

    // Use this for initialization
    void Start () {
	}

    void OnGUI()
    {	
    }
}
