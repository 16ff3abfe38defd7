using UnityEngine;

public class ShieldElectric : BulletBase
{
	public bool isProtected;
	public float electricPowerBase = 100;
	public float duration = 10;
	private float electricPower;

	public void SetElectricPower(float power)
	{
		electricPower = power;
		isProtected = power > 0;
		if (!isProtected)
		{
			gameObject.SetActive(false);
		}
	}

	public float getElectricPower()
	{
		return electricPower;
	}

	public float getElectricPowerBase()
	{
		return electricPowerBase;
	}

	public void DoUpdate()
	{
		SetElectricPower(electricPower - electricPowerBase * Time.deltaTime / duration);
	}

	public override void BulletFly(Vector3 target)
	{
	}

	public override void OnCollisionEnter(Collision collision)
	{
	}
}
