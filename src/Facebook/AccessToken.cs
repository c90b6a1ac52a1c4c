// Stand-in for the Facebook SDK (Facebook.Unity.AccessToken): the session of the local user a log-in signed in.
// The Facebook stand-in sits in src/ because the first commit declares part of the SDK's API itself
// (AnimationOrTween/EnumNames.cs), and the rest has to be compiled together with it.
namespace Facebook.Unity
{
	public class AccessToken
	{
		internal AccessToken(string tokenString, string userId)
		{
			TokenString = tokenString;
			UserId = userId;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }

		public string UserId { get; private set; }
	}
}
