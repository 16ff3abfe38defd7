/*
 * A persistent singleton that plays sounds through MasterAudio, building clip names from enum
 * member names. The sound names therefore have to match those members exactly.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public bool IsStartGame;

    void Awake()
    {
        // Only the first instance survives scene loads; any later copy destroys its own
        // GameObject.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PlayEffectSound(SoundEffectType type)
    {
        MasterAudio.PlaySound(type.ToString());
    }

    public void PlayActionSound(CharacterType character, EnemyType enemy, ActionType action)
    {
        // A drone moving forward gets a dedicated clip. Every other case builds names such as
        // "ENEMY_RUN_FORWARD", so the enemy argument only matters here.
        if (character == CharacterType.ENEMY && enemy == EnemyType.DRONE_ENEMY && action == ActionType.RUN_FORWARD)
        {
            MasterAudio.PlaySound("drone_fly");
        }
        else
        {
            MasterAudio.PlaySound(character + "_" + action);
        }
    }

    public void PlayWeaponAttackSound(WeaponType type)
    {
        MasterAudio.PlaySound(type.ToString());
    }

    public void PlayExplodeSound(WeaponType type)
    {
        MasterAudio.PlaySound("EXPLODE_" + type);
    }

    public void PlayRicochetSound(RicochetType type)
    {
        MasterAudio.PlaySound("RICOCHET_" + type);
    }
}
