using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UITouch : MonoBehaviour
{


    /// <summary>
    /// Static, so every instance shares Lock and isTouch.
    /// </summary>
    public static bool Lock = true, isTouch;

    [SerializeField]
    private Animator ButtonsAnimator;

    [SerializeField]
    private Button ToUp;

    public UnityEvent OnStartDragMoving, OnEndDragMoving;

    private bool toDown;

    private float timeForUp = 1f, timerForUp = 0f;

    public bool IsBallTouched;

    private float touchDragDeltaDist = 0f, prevTouchDeltaDist = 0f;

    private Vector3 previousTouchPos = Vector3.zero;

    private void Start()
    {
        
        this.StartCoroutine(BallsBtnTimer());
    }

    public void OnDown()
    {
        // Resets the drag baseline so the first poll measures from where the press began.
        previousTouchPos = Input.mousePosition;
        touchDragDeltaDist = 0;
        prevTouchDeltaDist = 0;
        isTouch = true;
    }

    public void OnUp()
    {
        isTouch = false;
    }


    public void BallsBtnToDown(bool toDown)
    {
        if (Lock)
        {
            return;
        }
        // Each button move restarts the one-second idle count.
        this.toDown = toDown;
        timerForUp = 0f;
        ButtonsAnimator.SetBool("ToDown", toDown);
    }

    IEnumerator BallsBtnTimer()
    {
        float delay = 0.1f;
        while (true)
        {
            if (isTouch)
            {
                if (IsBallTouched)
                {
                    // Movement since the last poll; a switch between zero and non-zero marks a
                    // transition: 12 px after 0 raises OnStartDragMoving, and 0 after 12 raises
                    // OnEndDragMoving.
                    touchDragDeltaDist = Vector3.Distance(previousTouchPos, Input.mousePosition);
                    previousTouchPos = Input.mousePosition;
                    if (touchDragDeltaDist > 0 & prevTouchDeltaDist == 0)
                    {
                        OnStartDragMoving?.Invoke();
                    }
                    else if(touchDragDeltaDist == 0 & prevTouchDeltaDist > 0)
                    {
                        OnEndDragMoving?.Invoke();
                    }
                    prevTouchDeltaDist = touchDragDeltaDist;
                    
                }
                else
                {
                    // Without ball dragging, the baseline follows the pointer and OnEndDragMoving
                    // is raised on each poll.
                    previousTouchPos = Input.mousePosition;
                    touchDragDeltaDist = 0;
                    prevTouchDeltaDist = 0;
                    OnEndDragMoving?.Invoke();
                }
                timerForUp = 0f;

                if (!toDown)
                {
                    BallsBtnToDown(true);
                }
            }

            else
            {
          

                // Ends a drag that was still moving when the touch was released.
                if (touchDragDeltaDist == 0 & prevTouchDeltaDist > 0)
                {
                    prevTouchDeltaDist = 0;
                    OnEndDragMoving?.Invoke();
                }
                // Adds 0.1 s per poll, so ten polls without touch reach timeForUp.
                timerForUp += delay;
                if (timerForUp >= timeForUp && toDown)
                {
                    toDown = false;
                    timerForUp = 0f;
                    ButtonsAnimator.SetBool("ToDown", false);
                }
                touchDragDeltaDist = 0f;
            }
            yield return new WaitForSeconds(delay);
        }
    }

    public void OnSetBallTouched(bool value)
    {
        IsBallTouched = value;
    }

    /// <summary>
    /// Slime turns drag tracking on, ball and physicsBall turn it off, and any other category
    /// leaves it as is.
    /// </summary>
    public void ChangeBallTouchedLogic(BallsManager.Category choosenCategoryBall)
    {
        switch (choosenCategoryBall)
        {
            case BallsManager.Category.ball:
                IsBallTouched = false;
                break;
            case BallsManager.Category.physicsBall:
                IsBallTouched = false;
                break;
            case BallsManager.Category.slime:
                IsBallTouched = true;
                break;
            default:
                break;
        }
    }
}
