/*
 * Fills one leaderboard row with rank, name, score and Facebook avatar.
 */
using System.Globalization;
using UnityEngine;

public class MyRanking : MonoBehaviour
{
    public void InitData(int idNumber, PlayerWithScore data)
    {
        lbNumber.text = idNumber.ToString();
        lbName.text = data.user.name;
        // Invariant grouping with an "m" suffix turns 12345 into "12,345m".
        lbScore.text = data.score.ToString("N0", CultureInfo.InvariantCulture) + "m";
        FacebookManager.Instance.GetAvartarById(data.user.id, avatar, 100, 100);
    }

    public UILabel lbNumber;

    public UILabel lbName;

    public UILabel lbScore;

    public UITexture avatar;
}
