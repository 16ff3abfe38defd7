/// <summary>
/// Shared enumerations whose member names also serve as string keys. AudioManager builds sound
/// names from them, BaseEnemy loads weapon prefabs by WeaponType name, HUDManager uses weapon names
/// as sprite names, and LocalizationManager loads files named after LanguageType, so renaming a
/// member breaks those lookups. Numeric order matters too: ranges end at DRONE_ENEMY and
/// SUPPORTBOMBING, and WeaponType.NONE is -1 so that real weapons start at zero.
/// </summary>
public enum ActionType
{
    IDLE,
    RUN_FORWARD,
    RUN_BACK,
    AVOID_UP,
    AVOID_DOWN,
    RUSH,
    RELOAD_WARNING,
    JUMP_START,
    JUMP_END,
    JUMP,
    DIED,
    FREEZE
}

public enum CharacterType
{
    PLAYER,
    ENEMY
}

public enum EnemyType
{
    PISTOL_ENEMY,
    MACHINE_GUN_ENEMY,
    SHOT_GUN_ENEMY,
    SNIPER_ENEMY,
    BOW_ENEMY,
    ROCKET_ENEMY,
    SHIELD_ENEMY,
    PARACHUTE_ENEMY,
    TANK_ENEMY,
    ROBOT_ENEMY,
    MOTOBIKE_ENEMY,
    FLYINGROBOT_EMENY,
    DRONE_ENEMY
}

public enum WeaponType
{
    NONE = -1,
    PISTOL,
    MACHINEGUN,
    SHOTGUN,
    BOW,
    GRENADE,
    SNIPER,
    ROCKET,
    CHAINSAW,
    KNIFE,
    SHURIKEN,
    KATANA,
    FLAMETHROWER,
    SUPPORTBOMBING,
    DRONE_SHOT,
    TOWER
}

public enum LanguageType
{
    ENGLISH,
    JAPANESE,
    CHINESE,
    RUSSIAN,
    VIETNAMESE,
    THAI
}

public enum ScreenType
{
    CUT_SCREEN,
    TITLE_SCREEN,
    RANKING_SCREEN,
    PLAYGAME_SCREEN
}

public enum SoundEffectType
{
    COIN,
    CONFIRM_ERROR,
    PLAYER_HIT,
    START_GAME,
    UNLOCK,
    UPGRADE
}

public enum RicochetType
{
    BULLET
}

public enum DailyGiftType
{
    Diamond,
    Coin,
    Item
}
