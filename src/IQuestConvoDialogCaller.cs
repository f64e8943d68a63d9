/// <summary>
/// A dialog that can play a quest conversation once it is closed.
/// </summary>
public interface IQuestConvoDialogCaller
{
    void SetConvoToPlayAfterScreen(string key);
}
