// Stand-in for the Facebook SDK's internal callback types (ResultContainer, IFacebookCallbackHandler,
// IFacebookResultHandler) that the first commit's Facebook.Unity.Mobile interfaces (AnimationOrTween/EnumNames.cs)
// build on. Nothing calls through them here.
namespace Facebook.Unity
{
	internal class ResultContainer
	{
	}

	internal interface IFacebookCallbackHandler
	{
	}

	internal interface IFacebookResultHandler
	{
	}

	public interface IAppInviteResult : IResult
	{
	}
}
