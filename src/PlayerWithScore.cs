public class PlayerWithScore
{
    public PlayerUser user;
    public int score;
}
