using UnityEngine;

public class AudioPlayer : MonoBehaviour {
    
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
