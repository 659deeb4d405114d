using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Holds no logic.
/// </summary>
public class Sample_2 : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


}
