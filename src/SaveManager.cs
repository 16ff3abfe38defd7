using System.Collections.Generic;

public class SaveManager
{
    public static PlayerProfile MyProfile = new PlayerProfile();
    public static GameSettings MySettings = new GameSettings();
    public static List<PlayerWithScore> ListScore = new List<PlayerWithScore>();
}
