using UnityEngine;

/// <summary>
/// Kept across scene loads with DontDestroyOnLoad; a copy from a reloaded scene removes itself.
/// </summary>
public class BgMusic : MonoBehaviour {
    static BgMusic instance;

	// Use this for initialization
    void Start()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

	// Update is called once per frame
	void Update () 
    {
	   
	}   
}
