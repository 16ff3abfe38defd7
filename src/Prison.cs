/*
 * Implements a cell holding a hostage. The player's touch starts the fade and disables the
 * collider so it fires once; RemovePrison moves the hostage to CharacterManager, rescues it and
 * destroys the cell.
 */
using UnityEngine;

public class Prison : MonoBehaviour
{

	public TweenAlphaTk2d alphaEffect;
	public Hostage hostage;
	void OnCollisionEnter(Collision collision)
	{
		if (collision.transform.tag.Equals("Player"))
		{
            alphaEffect.enabled = true;
			this.collider.enabled = false;
		}
	}

    public void RemovePrison()
    {
        hostage.transform.parent = CharacterManager.Instance.transform;
        hostage.Rescue();
        Destroy(this.gameObject);
    }
}
