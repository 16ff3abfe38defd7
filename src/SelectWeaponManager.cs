using UnityEngine;

public class SelectWeaponManager : MonoBehaviour
{
}
