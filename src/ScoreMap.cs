/*
 * Implements a map marker that shows a player's name and score in metres. Init stores references
 * and sets the marker's world x to score × 10. Each frame, the marker is destroyed once it is 100
 * units behind the camera. When the marker's x reaches scorePos - 40, it is reparented to the map,
 * shows its body and asks MapManager for the next marker unless the player is dead. Otherwise, for
 * the local user's own score, it shows the new-score badge once the player passes it.
 */
using UnityEngine;

public class ScoreMap : MonoBehaviour
{
    public UILabel lbName;
    public UILabel lbScore;
    public UITexture avatarTexture;
    public GameObject body;
    public GameObject info;
    public GameObject newScore;
    public Hostage hostage;
    public UITexture AvatarTexture
    {
        get
        {
            return avatarTexture;
        }
        set
        {
            avatarTexture = value;
        }
    }

    bool isInited;
    MapManager mapManager;
    public void Init(PlayerWithScore score, MapManager mapManager)
    {
        body.SetActive(false);
        this.mapManager = mapManager;
        // IsMe is true only when the score belongs to the logged-in Facebook user.
        if (score.user.id.Equals(FB.UserId))
        {
            hostage.IsMe = true;
        }
        else
        {
            hostage.IsMe = false;
        }

        lbScore.text = score.score.ToString() + "m";

        lbName.text = score.user.name;

        playerTransform = CharacterManager.Instance.player.transform;

        myTransform = transform;

        cameraTransform = GameManager.Instance.gameCamera.transform;

        isInited = true;

        // For example, a 120 m score places the marker at x 1200.
        scorePos = score.score * 10;
    }

    Transform playerTransform, myTransform, cameraTransform;

    float scorePos;

    void Update()
    {
        if (!isInited) return;

        if (myTransform.position.x < cameraTransform.position.x - 100)
        {
            Destroy(this.gameObject);
            return;
        }

        // The body is shown only once, so this block runs a single time per marker.
        if (!body.activeSelf && scorePos - 40 <= myTransform.position.x)
        {
            myTransform.parent = MapManager.Instance.transform;
            info.transform.parent = body.transform;
            info.transform.position = new Vector3(hostage.transform.position.x, info.transform.position.y, info.transform.position.z);

            lbName.gameObject.SetActive(true);
            body.SetActive(true);
            body.transform.position += new Vector3(30, 0, 0);

            if (CharacterManager.Instance.player.CurrentActionType != ActionType.DIED)
                mapManager.CreateScoreMap();
        }
        else
        {
            if (newScore != null)
            {
                // The activeSelf check limits this to one firing, when the player's x passes the
                // local user's marker.
                if (myTransform.position.x <= playerTransform.position.x && hostage.IsMe && !newScore.activeSelf)
                {
                    newScore.transform.parent = avatarTexture.transform.parent;
                    newScore.SetActive(true);
                    playerTransform.GetComponent<PlayerEntity_Scripts>().ShowNewScore(info.transform);
                    
                    GameManager.Instance.GetNewScore();
                }
            }
        }
    }
}
