using UnityEngine;

/// <summary>
/// Kept across scene loads with DontDestroyOnLoad.
/// </summary>
public class BgMusic : MonoBehaviour {

	// Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

	// Update is called once per frame
	void Update () 
    {
	   
	}   
}
