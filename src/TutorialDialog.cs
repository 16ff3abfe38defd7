public class TutorialDialog : BaseWindow
{
    public override void HideWindow()
    {
        SaveManager.MyProfile.PlayedTutorial = true;
        base.HideWindow();
    }
}
