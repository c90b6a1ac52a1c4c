/*
 * Turns gameplay events (multikill, dash hit, airstrike, slide kick and headbutt) into combo title
 * popups, ignoring them while the combo is below GUIComboView.MIN_COMBO_VALUE. A message shows at
 * once when no countdown is running, and currentDelayBetweenMessages then counts down in Update.
 * When it reaches zero, the next queued message is shown and the countdown restarts, or, with the
 * queue empty, it returns to -1 to mark idle. Each popup is a pooled GUIComboMessage parented
 * under this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIComboTitles : MonoBehaviour
{
	[SerializeField]
	GUIComboView comboView;
    [SerializeField]
    GameObject messagePrefab;
    [SerializeField]
    Transform targetTransform;
    [SerializeField]
    float showTime = 3.5f;
    [SerializeField]
    float delayBetweenMessages;

    float currentDelayBetweenMessages = -1;
    Queue<string> messagesQueue = new Queue<string>();

    Transform cachedTransfrom;
    public Transform CachedTransform
    {
        get
        {
            if (cachedTransfrom == null)
            {
                cachedTransfrom = transform;
            }
            return transform;
        }
    }

    void OnEnable()
    {
		// The key uses the enum name, giving "OnActivated_AirStrike", and OnDisable builds the
		// same string to remove the handler.
		NotificationCenter.Add("OnActivated_" + AbilityType.AirStrike, AirstrikeActivated);
        LevelComponentObstacle.OnDestroyedInDash += ObstacleDestroyedInDash;
        ExplosiveLevelComponent.OnMultikillEvent += HandleOnMultikillEvent;
        LevelComponentObstacle.OnHeadDestroy += HandleOnHeadDestroy;
        LevelComponentObstacle.OnSlideDestroy += HandleOnSlideDestroy;
    }

    void OnDisable()
    {
		NotificationCenter.Remove("OnActivated_" + AbilityType.AirStrike, AirstrikeActivated);
        LevelComponentObstacle.OnDestroyedInDash -= ObstacleDestroyedInDash;
        ExplosiveLevelComponent.OnMultikillEvent -= HandleOnMultikillEvent;
        LevelComponentObstacle.OnHeadDestroy -= HandleOnHeadDestroy;
        LevelComponentObstacle.OnSlideDestroy -= HandleOnSlideDestroy;
    }

    void Update()
    {
        if (currentDelayBetweenMessages >= 0)
        {
            currentDelayBetweenMessages -= Time.deltaTime;
            if (currentDelayBetweenMessages <= 0)
            {
                if (messagesQueue.Count > 0)
                {
                    ShowMessage(messagesQueue.Dequeue());
                    currentDelayBetweenMessages = delayBetweenMessages;
                }
                else
                {
                    currentDelayBetweenMessages = -1;
                }
            }
        }
    }

    void AddMessageToQueue(string m)
    {
		if (MultiplierManager.Instance.Combo < GUIComboView.MIN_COMBO_VALUE)
			return;
        // Nothing is stored while the countdown is at or above zero, so with delayBetweenMessages
        // 1 a second title within that second is dropped.
        if (currentDelayBetweenMessages < 0)
        {
            if (messagesQueue.Count > 0)
            {
                messagesQueue.Enqueue(m);
            }
            else
            {
                ShowMessage(m);
                currentDelayBetweenMessages = delayBetweenMessages;
            }
        }
    }

    void ShowMessage(string m)
    {
        var newMessage = ObjectPoolHelper.Clone(messagePrefab).GetComponent<GUIComboMessage>();
        // Parenting and then zeroing localPosition starts the popup at this object's origin, from
        // which GUIComboMessage moves it toward targetTransform.
        newMessage.transform.parent = CachedTransform;
        newMessage.transform.localPosition = Vector3.zero;
        newMessage.ShowMessage(m, targetTransform, showTime);
    }
    void HandleOnMultikillEvent()
    {
        AddMessageToQueue("MULTIKILL");
    }
    void ObstacleDestroyedInDash()
    {
        AddMessageToQueue("HIT!");
    }
    void AirstrikeActivated()
    {
        AddMessageToQueue("AIR STRIKE");
    }
    void HandleOnSlideDestroy()
    {
        AddMessageToQueue("SLIDE KICK");
    }
    void HandleOnHeadDestroy()
    {
        AddMessageToQueue("HEADBUTT");
    }
}
