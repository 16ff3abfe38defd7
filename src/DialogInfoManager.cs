using UnityEngine;

/// <summary>
/// Window holding the action name label.
/// </summary>
public class DialogInfoManager : BaseWindow {

	//tao 1 label
	public UILabel mActionName;

	public UILabel ActionName
	{
		get{return mActionName;}
		set{ mActionName = value;}
	}


	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	
	}
}
