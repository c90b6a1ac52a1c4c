/*
 * Declares shared types with no behaviour of their own, spread over several namespaces. In the
 * global namespace they are UI screen ids, each tied by a Description attribute to a path string,
 * plus sound, user, challenge-state and video-source enums, a wait delegate and a few tile-map
 * types. Under AnimationOrTween are tween direction and enable/disable conditions, under
 * Solvilin.Common.Performance a GPU ranking, under Facebook delegates and result interfaces, and
 * then serialized data kinds and a tile-map build interface. The using directive supplies
 * IDictionary, IEnumerable and IList for the Facebook result interfaces.
 */
using System.Collections.Generic;

/// <summary>
/// UI screens.
/// </summary>
[System.Serializable]
public enum UIScreens
{
    /// <summary>
    /// The zero value is the default of any UIScreens field, and its Description is the bare word
    /// NONE rather than a path, so it marks "no screen" instead of pointing at a prefab.
    /// </summary>
    [System.ComponentModel.Description("NONE")]
    NONEUI		                = 0,

    /// <summary>
    /// Every other member's Description holds a path starting with Prefabs/UI/ followed by a Popups
    /// or Screens folder and a final segment equal to the member name.
    /// </summary>
    [System.ComponentModel.Description("Prefabs/UI/Popups/AnnouncementPopup")]
    AnnouncementPopup 			= 1,	
		
	//Screens
	[System.ComponentModel.Description("Prefabs/UI/Screens/FrontUI")]
    FrontUI 					= 2,  
		
	[System.ComponentModel.Description("Prefabs/UI/Screens/InGameUI")]
    InGameUI 					= 3,  
		
	/// <summary>
	/// The folder in the path, not the name suffix, tells where a prefab sits: FriendPopupUI ends
	/// in UI yet its path is under Popups.
	/// </summary>
	[System.ComponentModel.Description("Prefabs/UI/Popups/FriendPopupUI")]
    FriendPopupUI 				= 4, 
		
	[System.ComponentModel.Description("Prefabs/UI/Screens/SendChallengeUI")]
    SendChallengeUI 			= 5,

    [System.ComponentModel.Description("Prefabs/UI/Screens/GameOverUI")]
    GameOverUI                  = 6,

    [System.ComponentModel.Description("Prefabs/UI/Popups/DialogPopup")]
    DialogPopup                 = 7,

    [System.ComponentModel.Description("Prefabs/UI/Popups/NodeRewardPopup")]
    NodeRewardPopup             = 8,

    [System.ComponentModel.Description("Prefabs/UI/Popups/MiniBankDoublePopup")]
    MiniBankDoublePopup 		= 9,

    [System.ComponentModel.Description("Prefabs/UI/Popups/MiniBankPopup")]
    MiniBankPopup 				= 10,

    [System.ComponentModel.Description("Prefabs/UI/Popups/EnergyRefillPopup")]
    EnergyRefillPopup 			= 11,

    [System.ComponentModel.Description("Prefabs/UI/Popups/EnergyAlertPopup")]
    EnergyAlertPopup 			= 12,

    [System.ComponentModel.Description("Prefabs/UI/Popups/TestPopup")]
    TestPopup 					= 13,

    [System.ComponentModel.Description("Prefabs/UI/Popups/DailyBonusPopup")]
    DailyBonusPopup 			= 14,

    [System.ComponentModel.Description("Prefabs/UI/Popups/DailyLettersArea")]
    DailyLettersArea 			= 15,

    [System.ComponentModel.Description("Prefabs/UI/Popups/UnlockAreaPopup")]
    UnlockAreaPopup 			= 16,

    [System.ComponentModel.Description("Prefabs/UI/Popups/SecondChancePopup")]
    SecondChancePopup 			= 17,

    [System.ComponentModel.Description("Prefabs/UI/Popups/SecondChanceVideoPopup")]
    SecondChanceVideoPopup 		= 18,

    [System.ComponentModel.Description("Prefabs/UI/Popups/AchievementsPopup")]
    AchievementsPopup 			= 19,
    [System.ComponentModel.Description("Prefabs/UI/Popups/FacebookLoginPopup")]
    FacebookLoginPopup 			= 20,
    [System.ComponentModel.Description("Prefabs/UI/Popups/SettingsPopup")]
    SettingsPopup               = 21,
    [System.ComponentModel.Description("Prefabs/UI/Popups/PausePopup")]
    PausePopup                  = 22,



    [System.ComponentModel.Description("Prefabs/UI/Screens/FirstLaunchUI")]
    FirstLaunchUI               = 23,

    [System.ComponentModel.Description("Prefabs/UI/Screens/MapUI")]
    MapUI = 24,

    [System.ComponentModel.Description("Prefabs/UI/Screens/HeroesUI")]
    HeroesUI                    = 25,

    [System.ComponentModel.Description("Prefabs/UI/Screens/GameStarUI")]
    GameStarUI                  = 26,

    [System.ComponentModel.Description("Prefabs/UI/Screens/StoreUI")]
    StoreUI                     = 27,

    [System.ComponentModel.Description("Prefabs/UI/Screens/CoinsUI")]
    CoinsUI                     = 28,

    [System.ComponentModel.Description("Prefabs/UI/Screens/GemsUI")]
    GemsUI                      = 29,

    [System.ComponentModel.Description("Prefabs/UI/Screens/EnergyUI")]
    EnergyUI                    = 30,
    [System.ComponentModel.Description("Prefabs/UI/Screens/BonusesUI")]
    BonusesUI                   = 31,


    [System.ComponentModel.Description("Prefabs/UI/Screens/PreGameUI")]
    PreGameUI                   = 32,



    [System.ComponentModel.Description("Prefabs/UI/Screens/PreGameOldUI")]
    PreGameOldUI                = 33,

    [System.ComponentModel.Description("Prefabs/UI/Screens/GameUI")]
    GameUI                      = 34,

    [System.ComponentModel.Description("Prefabs/UI/Popups/NeighboursPopup")]
    NeighboursPopup             = 35,



    [System.ComponentModel.Description("Prefabs/UI/Screens/NewHudManagerUI")]
    NewHudManagerUI             = 36,

    [System.ComponentModel.Description("Prefabs/UI/Popups/ShieldUIPopus")]
    ShieldUIPopus               = 37,

    [System.ComponentModel.Description("Prefabs/UI/Screens/GiftRewardScreenUI")]
     GiftRewardScreenUI         = 38,


    [System.ComponentModel.Description("Prefabs/UI/Popups/ExitToMapPopup")]
    ExitToMapPopup             = 39,

    [System.ComponentModel.Description("Prefabs/UI/Popups/BuyRolePopup")]
    BuyRolePopup                = 40,
    [System.ComponentModel.Description("Prefabs/UI/Popups/UpgradeRolePopup")]
    UpgradeRolePopup            = 41,

    [System.ComponentModel.Description("Prefabs/UI/Popups/FirstLoginPopup")]
    FirstLoginPopup             = 42,

    [System.ComponentModel.Description("Prefabs/UI/Popups/PropsUpgradePopup")]
    PropsUpgradePopup           = 43,


    [System.ComponentModel.Description("Prefabs/UI/Popups/EveryAwardPopup")]
    EveryAwardPopup             = 44,


    [System.ComponentModel.Description("Prefabs/UI/Popups/FeedbackPopup")]
    FeedbackPopup               = 45,

    [System.ComponentModel.Description("Prefabs/UI/Screens/QuestionnaireUI")]
    QuestionnaireUI             = 46,

    [System.ComponentModel.Description("Prefabs/UI/Popups/SharePopup")]
    SharePopup                  = 47,

    [System.ComponentModel.Description("Prefabs/UI/Popups/RedeemCodePopup")]
    RedeemCodePopup             = 48,

    [System.ComponentModel.Description("Prefabs/UI/Popups/InputNickNamePopup")]
    InputNickNamePopup          =  49,


    [System.ComponentModel.Description("Prefabs/UI/Popups/MessagePopup")]
    MessagePopup                = 50,

    [System.ComponentModel.Description("Prefabs/UI/Popups/SharePicturePopup")]
    SharePicturePopup           = 51,

    [System.ComponentModel.Description("Prefabs/UI/Popups/TakePictureEffectPopup")]
    TakePictureEffectPopup      = 52,

    [System.ComponentModel.Description("Prefabs/UI/Popups/FriendInvitGiftPopup")]
    FriendInvitGiftPopup        = 53,

    [System.ComponentModel.Description("Prefabs/UI/Screens/PreGameChallgeReplayUI")]
    PreGameChallgeReplayUI     = 54,

    [System.ComponentModel.Description("Prefabs/UI/Popups/ChallgePausePopup")]
    ChallgePausePopup                = 55,
    /// <summary>
    /// The explicit values run from 0 to 56 with no gap or repeat, so a new member takes 57;
    /// reusing a number would give two names the same value.
    /// </summary>
    [System.ComponentModel.Description("Prefabs/UI/Popups/DaillyPausePopup")]
    DaillyPausePopup                = 56,

}

/// <summary>
/// UI sound types.
/// </summary>
public enum UISoundType
{
	/// <summary>
	/// Only None is numbered, and each later member counts up from it, so Button is 2, OkButton 3
	/// and SkipSaveMe 10; a zero-initialised UISoundType holds 0, which names no member.
	/// </summary>
	None = 1,
	Button,
	OkButton,
	CancelButton,
	SendChallenge,
	BackButton,
	MenuButton,
	MissionButton,
    NodeReward,
    SkipSaveMe
}

/// <summary>
/// User types.
/// </summary>
public enum UserType 
{
	/// <summary>
	/// Members are numbered implicitly from 0, so Bot is the default value and GcFriend is 3.
	/// </summary>
	Bot,
	Friend,
	Player,
	GcFriend,
}

/// <summary>
/// The six states are numbered 0 to 5 in declaration order, with ScoreDefault as the default value.
/// </summary>
public enum myScoreChallengeState
{
	ScoreDefault,
	ChallengeLost,
	ChallengeWon,
	ImproveHighScore,
	ImproveStarResult,
	ImproveLevelComplete,
}

/// <summary>
/// RefillPopup is 0 and therefore the value an unset field holds; SaveMe is 2.
/// </summary>
public enum VideoRequestFrom
{
    RefillPopup,
    Offer,
    SaveMe
}



/// <summary>
/// A parameterless predicate: callers get back only a true or false answer and pass nothing in.
/// </summary>
public delegate bool WaitAction();



//tk2dCore
public enum tmBatchingType {
  /// <summary>
  /// Values are set by hand and 2 is skipped, so Static is 4 and Skinning 8; the type carries no
  /// Flags attribute, so combined values have no named form.
  /// </summary>
  None = 0,
  Dynamic = 1,
  Static = 4,
  Skinning = 8,

}


[System.Flags]
public enum tk2dTileFlags
{
    None = 0,
    /// <summary>
    /// Each flag is one bit above bit 23: FlipX is 0x01000000, FlipY 0x02000000 and Rot90
    /// 0x04000000, so FlipY|Rot90 is 0x06000000 and none of the flags touch bits 0 to 23.
    /// </summary>
    FlipX = (1 << 24),
    FlipY = (1 << 25),
    Rot90 = (1 << 26),
}


/// <summary>
/// Any implementer has to supply a single parameterless Rebuild method, which returns nothing.
/// </summary>
public interface tmIRebuildable {
  void Rebuild();

}


namespace AnimationOrTween
{
	public enum Direction
	{
		/// <summary>
		/// The numbers are signed so the sign of the int value matches the direction, and Toggle is
		/// 0 and so the default.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	public enum EnableCondition
	{
		/// <summary>
		/// DoNothing is 0, so an unset field takes no enable action.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	public enum DisableCondition
	{
		/// <summary>
		/// These numbers line up with Direction: DisableAfterReverse shares -1 with Reverse and
		/// DisableAfterForward shares 1 with Forward, while 0 means no disabling.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
namespace Solvilin.Common.Performance
{
    /// <summary>
    /// Unknown is 0 and the default; the rest climb from VeryLow at 1 to Extreme at 5, so comparing
    /// the int values follows the ranking.
    /// </summary>
    public enum GPUCategory  
    {
        Unknown  = 0, 
        VeryLow  = 1, 
        Low      = 2, 
        Medium   = 3, 
        High     = 4, 
        Extreme  = 5
    }

    /// <summary>
    /// The single field is a float that starts at 0 in a default-constructed struct.
    /// </summary>
    public struct CategoryThresholds
    {
        public float high;
    }

} // namespace Solvilin.Common.Performance

namespace Facebook
{
    /// <summary>
    /// These three delegates take a completion flag, a single result of any type, or nothing, and
    /// all return void.
    /// </summary>
    public delegate void FacebookOnCompleteDelegate(bool complete);
    public delegate void FacebookResultDelegate<T>(T result);
    public delegate void FacebookActionDelegate();

    namespace Unity
    {
        public enum HttpMethod
        {
            GET,
            POST,
            DELETE
        }

        public enum ShareDialogMode
        {
            AUTOMATIC,
            NATIVE,
            WEB,
            FEED
        }

        public enum OGActionType
        {
            SEND,
            ASKFOR,
            TURN
        }

        /// <summary>
        /// The constraint admits only types that implement IResult, so a callback always receives
        /// something that exposes Error, RawResult and Cancelled.
        /// </summary>
        public delegate void FacebookDelegate<T>(T result) where T : IResult;

        /// <summary>
        /// The callback gets one flag whose parameter name says whether Unity is shown.
        /// </summary>
        public delegate void HideUnityDelegate(bool isUnityShown);

        public delegate void InitDelegate();

        /// <summary>
        /// Without an access modifier this enum is internal, so it is visible only inside its own
        /// assembly; Unknown is its default.
        /// </summary>
        enum FacebookUnityPlatform
        {
            Unknown,
            Android,
            IOS,
            WebGL,
            WebPlayer
        }

        namespace Mobile
        {
            /// <summary>
            /// Internal like the platform enum; it adds three string-message callbacks on top of
            /// IFacebookCallbackHandler.
            /// </summary>
            interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
            {
                void OnAppInviteComplete(string message);

                void OnFetchDeferredAppLinkComplete(string message);

                void OnRefreshCurrentAccessTokenComplete(string message);
            }

            /// <summary>
            /// Declares the same three method names as the callback handler above, but each takes a
            /// ResultContainer instead of a string.
            /// </summary>
            interface IMobileFacebookResultHandler : IFacebookResultHandler
            {
                void OnAppInviteComplete(ResultContainer resultContainer);
                 
                void OnFetchDeferredAppLinkComplete(ResultContainer resultContainer);

                void OnRefreshCurrentAccessTokenComplete(ResultContainer resultContainer);
            }

            namespace Android
            {
                /// <summary>
                /// The generic overload returns a value but takes no arguments, and the overload
                /// with params arguments returns void, so this interface offers no single call that
                /// both passes arguments and returns a result.
                /// </summary>
                interface IAndroidJavaClass
                {
                    T CallStatic<T>(string methodName);

                    void CallStatic(string methodName, params object[] args);
                }
            }
        } // namespace Mobile

        /// <summary>
        /// This interface is implemented by all of the facebook results. 
        /// Only the fields that are common for all types exist directly on this object, all others must be queried on for within 
        /// the acutal result dictionary.
        /// </summary>
        public interface IResult
        {
            /// <summary>
            /// Error message if the result is an error.
            /// </summary>
            /// <value>The error.</value>
            string Error
            {
                get;
            }

            /// <summary>
            /// The facebook results are in a dictionary. Result objects are just wrappers for the 
            /// dictionary, they provide specific accessors for each call.
            /// </summary>
            /// <value>The result dictionary.</value>
            IDictionary<string, object> ResultDictionary
            {
                get;
            }

            /// <summary>
            /// The raw result if accessing the dictionary is not needed. If empty a dictionary was returned as the result.
            /// </summary>
            /// <value>The raw result.</value>
            string RawResult
            {
                get;
            }

            /// <summary>
            /// Returns true if the cancel button was clicked. Applies only for requests with dialogs.
            /// </summary>
            /// <value>Cancelled flag</value>
            bool Cancelled
            {
                get;
            }
        }

        /// <summary>
        /// Shares the AccessToken property shape with ILoginResult but is a separate type, so
        /// neither one converts to the other.
        /// </summary>
        public interface IAccessTokenRefreshResult : IResult
        {
            AccessToken AccessToken { get;  }
        }

        /// <summary>
        /// Besides the three strings it exposes Extras as a string-keyed dictionary of untyped
        /// values.
        /// </summary>
        public interface IAppLinkResult : IResult
        {
            string Url {get;}

            string TargetUrl {get;}

            string Ref {get;}

            IDictionary<string, object> Extras {get;}
        }

        /// <summary>
        /// Carries one request id plus the recipients as a sequence of strings.
        /// </summary>
        public interface IAppRequestResult : IResult
        {
            string RequestID
            {
                get;
            }

            IEnumerable<string> To
            {
                get;
            }
        }

        /// <summary>
        /// Internal, so only code in the same assembly sees the CallbackId that it adds.
        /// </summary>
        internal interface IInternalResult : IResult
        {
            string CallbackId
            {
                get;
            }
        }

        /// <summary>
        /// A graph result can come back as a list of untyped objects or as a Unity Texture2D,
        /// alongside the dictionary from IResult.
        /// </summary>
        public interface IGraphResult : IResult
        {
            IList<object> ResultList
            {
                get;
            }

            UnityEngine.Texture2D Texture
            {
                get;
            }
        }

        /// <summary>
        /// Adds only the created group's id as a string.
        /// </summary>
        public interface IGroupCreateResult : IResult
        {
            string GroupId
            {
                get;
            }
        }

        public interface ILoginResult : IResult
        {
            AccessToken AccessToken
            {
                get;
            }
        }

        /// <summary>
        /// Adds only the id of the created post as a string.
        /// </summary>
        public interface IShareResult : IResult
        {
            string PostId
            {
                get;
            }
        }

        /// <summary>
        /// Pairs a numeric long error code with the string Error inherited from IResult.
        /// </summary>
        public interface IPayResult : IResult
        {
            long ErrorCode
            {
                get;
            }
        }
    } // namespace Unity
} // namespace Facebook

namespace Serialization 
{
    /// <summary>
    /// Type of serialized data.
    /// </summary>
	public enum SerializedType
	{
		/// <summary>
		/// Numbering starts at 1 and runs to Generic at 14, so 0 names no member.
		/// </summary>
		Boolean = 1,
		Integer = 2,
		Float = 3,
		String = 4,
		ObjectReference = 5,
		Vector2 = 6,
		Vector3 = 7,
		Vector4 = 8,
		Rect = 9,
		AnimationCurve = 10,
		Bounds = 11,
		Gradient = 12,
		Quaternion = 13,
		Generic = 14,
	}
}

namespace tk2dRuntime {
	/// <summary>
	/// Interface for TileMap's object base mode.
	/// Allows complex object bases to have the sprite collection they were
	/// built against to correctly patch up after sprite collections are built
	/// </summary>
	public interface ISpriteCollectionForceBuild {
/// <summary>
/// Does this object base use the supplied SpriteCollection?
/// </summary>
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);

		/// <summary>
		/// In Editor: Provides object a chance to build local caches of sprite collection data
		/// </summary>
		void ForceBuild();
	}
}
