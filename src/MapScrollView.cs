/*
 * Scrolls a map container along its local z axis with touch drags, keeps it drifting with decaying
 * speed after release, and tweens it back to minPoint or maxPoint when it ends outside that range.
 * Touch events set the pressed flag and move the content, and Update handles the release phase.
 * OnContentPositionChange fires on each move and while the snap tween runs.
 */
using System;
using UnityEngine;

public class MapScrollView : MonoBehaviour
{
    [SerializeField]
    Transform contentContainer;
    [SerializeField]
    UITweenPosition tweenPosition;
    [SerializeField]
    float minPoint = -301;
    [SerializeField]
    float maxPoint;
    [SerializeField]
    float maxMoveTime = 1;
    public Action OnContentPositionChange;

    /// <summary>
    /// Set while pressed, so exactly one snap tween starts per release.
    /// </summary>
    bool setTweenInfo = false;

    float moveTime = 1;//运动时间
    float maxMoveSpeed;
    float ordMoveSpeed;//最初的速度值
    float speedCoof;

    bool mouseButtonIsDown = false;

    void OnEnable()
    {
        TouchManager.TouchBeganEvent += OnTouchBegan;
        TouchManager.TouchEndedEvent += OnTouchEnded;
        TouchManager.TouchMoveEvent += OnTouchMove;
    }

    void OnDisable()
    {
        TouchManager.TouchBeganEvent -= OnTouchBegan;
        TouchManager.TouchEndedEvent -= OnTouchEnded;
        TouchManager.TouchMoveEvent -= OnTouchMove;
    }

    void OnTouchBegan(TouchInfo touch)
    {
        mouseButtonIsDown = true;
    }

    void OnTouchEnded(TouchInfo touch)
    {
        mouseButtonIsDown = false;
    }

    void OnTouchMove(TouchInfo touch)
    {
        // Drags count only while the map screen is current.
        if (UIManager.Instance.CurrentScreen.ID != UIScreens.MapUI)
            return;
        Vector3 temp = contentContainer.localPosition;
        // Inside the open range a drag of 100 units moves the content 3; at or past a bound it
        // moves only 1, which gives resistance.
        speedCoof = contentContainer.localPosition.z > minPoint && contentContainer.localPosition.z < maxPoint ? 0.03f : 0.01f;
        temp.z += touch.delta.y * speedCoof;
        // Keeps the larger step while the drag continues in one direction; a step the other way
        // replaces it, e.g. 2 then -1 gives -1.
        if (touch.delta.y > 0)
        {
            maxMoveSpeed = Mathf.Max(maxMoveSpeed, touch.delta.y * speedCoof);
        }
        else
        {
            maxMoveSpeed = Mathf.Min(maxMoveSpeed, touch.delta.y * speedCoof);
        }

        if (OnContentPositionChange != null)
            OnContentPositionChange();

        contentContainer.localPosition = temp;
    }

    void Update()
    {
        if (!mouseButtonIsDown)
        {
            // Bounds are exclusive, so drift that carries the content onto or past a bound ends in
            // the snap branch on the next frame.
            if (contentContainer.localPosition.z > minPoint && contentContainer.localPosition.z < maxPoint)
            {
                if (moveTime > 0)
                {
                    moveTime -= Time.deltaTime;
                    // Lerp compounds each frame: with maxMoveTime 1 and 0.1 s frames, a speed of 3
                    // becomes 2.7, then 2.16, and reaches zero when moveTime runs out.
                    maxMoveSpeed = Mathf.Lerp(0, maxMoveSpeed, moveTime / maxMoveTime);
                    Vector3 temp = contentContainer.localPosition;
                    temp.z += maxMoveSpeed;
                    contentContainer.localPosition = temp;
                    if (OnContentPositionChange != null)
                        OnContentPositionChange();
                }
            }
            else
            {
                if (setTweenInfo)
                {
                    tweenPosition.enabled = true;
                    setTweenInfo = false;
                    moveTime = 0;
                    maxMoveSpeed = 0;
                    tweenPosition.from = contentContainer.localPosition;
                    // The target keeps only z, so x and y are tweened to zero.
                    tweenPosition.to = new Vector3(0, 0, contentContainer.localPosition.z > maxPoint ? maxPoint : minPoint);
                    tweenPosition.ResetToBeginning();
                    tweenPosition.PlayForward();
                }
            }
        }
        else
        {
            // Each pressed frame restarts the drift timer, arms the snap and stops any snap tween,
            // so the finger controls the position.
            ordMoveSpeed = maxMoveSpeed;
            moveTime = maxMoveTime;
            setTweenInfo = true;
            tweenPosition.enabled = false;
        }
        if (tweenPosition.enabled && OnContentPositionChange != null)
        {
            OnContentPositionChange();
        }
    }
}
