/*
 * Fills one leaderboard row from a PlayerWithScore, or turns the row into a "load more" entry that
 * forwards taps to RankingTable.
 */
using System.Globalization;
using UnityEngine;

public class RankingPlayerEntity : MonoBehaviour 
{
	public GameObject content;
	public UILabel lbLoadMore;

	private UITexture avatar;
	public UITexture Avatar
	{
		get
		{
			return avatar;
		}
		set
		{
			avatar = value;
		}
	}

	public void IsLoadMore()
	{
		content.SetActive(false);
		lbLoadMore.gameObject.SetActive(true);
	}

	public void InitData(int idNumber, PlayerWithScore data)
	{
		UILabel lblNumber = transform.FindChildByName("LblNumber").GetComponent<UILabel>();
		UISprite number = transform.FindChildByName("Number").GetComponent<UISprite>();
		UILabel lbName = transform.FindChildByName("lbName").GetComponent<UILabel>();
		UILabel lbScore = transform.FindChildByName("lbScore").GetComponent<UILabel>();
		avatar = transform.FindChildByName("AvatarTexture").GetComponent<UITexture>();
		lblNumber.text = idNumber.ToString();
		// Ranks 1 to 3 show a sprite named "rnk_" plus the rank instead of the number label.
		if (idNumber <= 3)
		{
			number.gameObject.SetActive(true);
			lblNumber.gameObject.SetActive(false);
			number.spriteName = "rnk_" + idNumber;
		}
		else
		{
			number.gameObject.SetActive(false);
			lblNumber.gameObject.SetActive(true);
		}
		lbName.text = data.user.name;
		// The score uses invariant thousands grouping with an m suffix, so 12345 becomes
		// "12,345m"; the avatar is requested at 100 by 100.
		lbScore.text = data.score.ToString("N0", CultureInfo.InvariantCulture) + "m";
		FacebookManager.Instance.GetAvartarById(data.user.id, avatar, 100, 100);
	}

	public void LoadMore()
	{
		RankingTable.Instance.LoadMore();
	}
}
