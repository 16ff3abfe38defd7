public class PlayerUser
{
    public string id;
    public string name;
}
