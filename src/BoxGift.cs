/*
 * A pickup that, when the player touches it, either activates the electric shield or heals 50 HP
 * at even odds, then destroys itself.
 */
using UnityEngine;

public class BoxGift : MonoBehaviour
{
	void OnCollisionEnter(Collision collision)
	{
		PlayerEntity_Scripts player = CharacterManager.Instance.player;
		if (collision.gameObject != player.gameObject)
		{
			return;
		}
		if (Random.Range(0, 2) == 0)
		{
			player.ActiveShieldElectric();
		}
		else
		{
			player.RecoveryHp(50);
		}
		Destroy(gameObject);
	}
}
