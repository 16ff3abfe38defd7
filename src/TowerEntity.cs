/*
 * Implements a destructible tower with a level label showing GameManager's LevelStage and a
 * machine enemy child. Init sets HP and Defence, shows the label, hides the shared Smoke object
 * and activates the enemy in IDLE. The X position is also frozen, so the tower only moves
 * vertically. When a hit leaves HP at zero, the enemy is marked DIED, LevelStage rises and the
 * label updates. StartAnimation then plays the explosion sound, places the smoke and drops a gift
 * box 10 units above.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class TowerEntity : FenceEntity_Scripts
{
    TowerEnemy mTowerEnemy;
    Transform smoke;

    public override void Init(params object[] inputs)
    {
        base.Init(inputs);
        CurrentHp = MaxHP = 280;
        Defence = 130;

        LblLevelTower = Utilizer.FindChildByName(transform, "LblLevel").GetComponent<EasyFontTextMesh>();
        LblLevelTower.Text = GameManager.Instance.LevelStage + "";
        LblLevelTower.gameObject.SetActive(true);

        mTowerEnemy = Utilizer.FindChildByName(transform, "MachineEnemy").GetComponent<TowerEnemy>();
        smoke = Utilizer.FindChildByName(CharacterManager.Instance.transform, "Smoke");
        smoke.gameObject.SetActive(false);
        mTowerEnemy.CurrentActionType = ActionType.IDLE;
        mTowerEnemy.gameObject.SetActive(true);

        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX;
        Level = GameManager.Instance.LevelStage;
    }

    EasyFontTextMesh LblLevelTower;

    public override void GetShootAtContact(float damage, Vector3 contactPoint)
    {
        base.GetShootAtContact(damage, contactPoint);
        // Relies on the base class to subtract damage; only the hit that brings HP to zero raises
        // LevelStage and spawns a box, since it marks the machine enemy DIED.
        if (CurrentHp <= 0 && mTowerEnemy.CurrentActionType != ActionType.DIED)
        {
            LblLevelTower.gameObject.SetActive(true);
            mTowerEnemy.CurrentActionType = ActionType.DIED;
            GameManager.Instance.LevelStage++;
            LblLevelTower.Text = GameManager.Instance.LevelStage + "";
            StartAnimation();
        }
    }

    private void StartAnimation()
    {
        AudioManager.Instance.PlayExplodeSound(WeaponType.TOWER);
        // The smoke sits 2 units left and 2 units up from the tower, in CharacterManager's local
        // space.
        smoke.localPosition = transform.localPosition + new Vector3(-2, 2, 0);
        smoke.gameObject.SetActive(true);

        GameObject box = Instantiate(MyPrefabManager.GetCommonPrefabPath("BoxGift")) as GameObject;
        box.transform.parent = transform.parent;
        box.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 10, transform.localPosition.z);
    }
}
