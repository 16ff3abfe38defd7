using UnityEngine;

public class ShurikenBullet : BulletBase
{
	public void RemoveBullet(GameObject target)
	{
		BulletManager.Instance.RemoveBullet(this);
	}
}
