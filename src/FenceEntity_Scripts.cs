/*
 * A destructible barrier that initialises on every enable and clamps incoming damage at zero so
 * negative hits never heal it.
 */
using UnityEngine;

public class FenceEntity_Scripts : CharacterEntity
{
	void OnEnable()
	{
		Init();
	}

	public override void GetShootAtContact(float damage, Vector3 contactPoint)
	{
		CurrentHp -= Mathf.Max(damage, 0);
	}
}
