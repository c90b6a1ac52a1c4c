/*
 * Fills the mission panel each time the attached BaseUI opens. In mark mode it shows the reward
 * sprite, earned and unearned stars, target values and a completed or uncompleted ribbon. In
 * challenge mode it hides stars and reward and shows portraits, and other modes change nothing.
 * Both paths write the localized description through SetMissionDescription, and buying a skip
 * plays a star animation while input is blocked.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShowTaskControl : MonoBehaviour
{
    private const string STAR_SPRITE = "icon_star_lobby_default";
    private const string STAR_SPRITE_DISABLED = "icon_star_lobby_disabled";
    private const string REWARD_KEY = "gui.lobby.reward_label";
    private const string REWARD_COMPLETED_KEY = "gui.lobby.reward_label_completed";
    private const string PLAY_KEY = "gui.lobby.button.play";
    private const string ACCEPT_KEY = "gui.lobby.button.accept";
    private const string RED_FLAG = "frame_ribbon_small_red";
    private const string GREEN_FLAF = "frame_ribbon_small_green";

    private readonly Color EARNED_REWARD_COLOR = new Color(1, 1, 1, 0.3f);

    private const float SHOW_STAR_TIME = 0.15f;
    private const float REDIRECT_TO_MAP_DELAY = 0.6f;
    private const float SHOW_SCREEN_DELAY = 0.07f;
    
    [SerializeField]
    private BaseUI ui;
    [SerializeField]
    private GameObject starsArea;
    [SerializeField]
    private GameObject portraisArea;
    [SerializeField]
    private Image rewardSprite;
    [SerializeField]
    private Text missionDescription;
    [SerializeField]
    private Image[] starSprites;
    [SerializeField]
    private Text[] targetValues;

    [SerializeField]
    private GameObject tick_icon;

    [SerializeField]
    private GameObject greenObj;

    [SerializeField]
    private GameObject redObj;
    
    void OnEnable()
    {
        // OnShow is unhooked in OnDisable, so the panel only refreshes while this object is
        // enabled.
        ui.OnOpen += OnShow;
    }

    void OnDisable()
    {
        ui.OnOpen -= OnShow;
    }

    public void OnShow(BaseUI ui)
    {
        UpdateMissionInfo();
    }
    
    /// <summary>
    /// Blocks UI input, pops a star copy from zero to full scale, then waits before returning;
    /// input is re-enabled after the wait.
    /// </summary>
    private IEnumerator SkipCoroutine()
    {
        tk2dUIManager.Instance.InputEnabled = false;

        Image sprite = starSprites[0];
        // The copy shares the first star's parent and position and starts at zero scale, so the
        // tween grows it in place.
        Image spriteCopy = Instantiate(sprite);
        Transform spriteCopyTransform = spriteCopy.transform;
        spriteCopyTransform.parent = sprite.transform.parent;
        spriteCopyTransform.position = sprite.transform.position;
        spriteCopyTransform.localScale = Vector3.zero;
        spriteCopy.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Task, STAR_SPRITE);

        TweenScale.SetScale(spriteCopy.gameObject, Vector3.one, SHOW_STAR_TIME);

        yield return new WaitForSeconds(REDIRECT_TO_MAP_DELAY);

        tk2dUIManager.Instance.InputEnabled = true;
    }

    private void UpdateMissionInfo()
    {
        switch (GameModeManager.Instance.gameMode)
        {
            case GameModeManager.GameMode.mark:
                SetMissionInfo();
                break;
            case GameModeManager.GameMode.challenge:
                SetChallengeInfo();
                break;
        }
    }

    private void SetMissionInfo()
    {
        starsArea.SetActive(true);
        if (portraisArea != null)
        {
            portraisArea.SetActive(false);
        }
        rewardSprite.gameObject.SetActive(true);

        Mission currentMission = MissionManager.Instance.CurrentMission;
        // Reads entry CurrentNode - 1, clamped at 0: node 5 uses entry 4, and nodes 0 and 1 both
        // use entry 0.
        string rewardSpriteName = GUIMapLevelsControllerNew.Instance.LevelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].NodeReward.RewardSprite;

        rewardSprite.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Task, rewardSpriteName);

        for (int i = 0; i < starSprites.Length; i++)
        {
            // Lights the first EarnStars stars: with 3 stars and 2 earned, the third shows the
            // disabled sprite.
            if (i < currentMission.EarnStars)
            {
                starSprites[i].sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Task, STAR_SPRITE);
            }
            else
            {
                starSprites[i].sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Task, STAR_SPRITE_DISABLED);
            }
        }

        // targetValues needs at least as many Text entries as the mission has target values, or
        // indexing throws.
        for (int i = 0; i < currentMission.TargetValues.Count; i++)
        {
            targetValues[i].text = currentMission.TargetValues[i].ToString();
        }

        SetMissionDescription(currentMission);

        // Only a full set of stars counts as complete, showing the tick and green ribbon and
        // hiding the red one; otherwise the reverse.
        if (currentMission.EarnStars == starSprites.Length)
        {
            tick_icon.SetActive(true);

            greenObj.SetActive(true);
            redObj.SetActive(false);
        }
        else
        {
            tick_icon.SetActive(false);

            greenObj.SetActive(false);
            redObj.SetActive(true);

        }
    }

    private void SetChallengeInfo()
    {
        starsArea.SetActive(false);
        if (portraisArea != null)
        {
            portraisArea.SetActive(true);
        }
        rewardSprite.gameObject.SetActive(false);

        // Uses the mission attached to the active challenge, so a challenge must be active here.
        SetMissionDescription(ChallengeManager.Instance.ActiveChallenge.AttachedMission);
    }

    private void SetMissionDescription(Mission currentMission)
    {
        if (missionDescription != null)
        {
            var text = LocalisationManager.Instance.GetTextByKey(currentMission.Description);
            // The title's %tag_target% becomes the current node number. The description's
            // %tag_target% becomes the first target value with no decimals, wrapped in a rich-text
            // colour tag.
            missionDescription.text = LocalisationManager.Instance.GetTextByKey("gui.Mission.Title").Replace("%tag_target%", Profile.Instance.CurrentNode.ToString()) + text.Replace("%tag_target%", "<color=\"#FFFF00FF\">" + currentMission.TargetValues[0].ToString("F0") + "</color>");
        }
    }
    
    private void HandlerBackButtonOnClick()
    {
    }

    private void HandlerSkipButtonOnClick()
    {
        // The star animation only plays when TryBuy returns true.
        if (MissionManager.Instance.CurrentMission.TryBuy())
        {
            StartCoroutine(SkipCoroutine());
        }
    }

    private void HandlerPlayButtonOnClick()
    {
        // The active challenge is removed when a challenge is activated or the mode is endless;
        // otherwise the click does nothing.
        if (ChallengeManager.Instance.IsChallengeActivated || GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless)
        {
            ChallengeManager.Instance.RemoveChallenges(new List<Challenge> { ChallengeManager.Instance.ActiveChallenge });
        }
    }
}
