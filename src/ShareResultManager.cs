/// <summary>
/// Shares the run's result on Facebook; IsShareMessage tells that a result was shared this session.
/// </summary>
public class ShareResultManager : SingletonMonoBehaviour<ShareResultManager>
{
	public bool IsShareMessage { get; private set; }

	public void ShareResult()
	{
		string result = LocalisationManager.Instance.GetTextByKey("gui.share.result").Replace("%tag_target%", SingletonMonoBehaviour<Profile>.Instance.CurrentScore.ToString());
		FacebookManager.ShareContentToFacebook(string.Empty, LocalisationManager.Instance.GetTextByKey("gui.share.title"), result, string.Empty);
		IsShareMessage = true;
	}
}
