/*
 * Multi-touch version of the ball: each slot i in touchObjs pairs with electroLineObjs[i] and
 * LeanTouch finger i. A slot is active while a touch is reported, finger i exists and energy
 * remains. An active slot spends energy, raycasts that finger and moves its marker as the base
 * class does. Its line is shown pointing at the marker while the ray hits and the mouse button is
 * held. The base Update is not called, so there is no sound, ads window or OnBallTouched here.
 */
using UnityEngine;
using Lean.Touch;

public class PlasmaBall : PhysicsBall
{
    [SerializeField]
    private GameObject[] touchObjs;
    [SerializeField]
    private GameObject[] electroLineObjs;
    private GameObject electroLineObj;
    protected override void Start()
    {
        base.Start();

        // Base Start handles the inherited touchObj; the slots here only get their starting
        // position.
        for (int i = 0; i < touchObjs.Length; i++)
        {
            touchObjs[i].transform.position = nullPos;
        }

    }

    protected override void Update()
    {
        for (int i = 0; i < touchObjs.Length; i++)
        {
            // Reuses the base fields per finger; an inactive slot clears hitPos.
            touchObj = touchObjs[i];
            electroLineObj = electroLineObjs[i];

            // Energy is spent once per active finger each frame, so two fingers drain it twice as
            // fast.
            if (UITouch.isTouch && (LeanTouch.Fingers.Count - 1 >= i) && !Energy.instance.EnergyIsEmpty())
            {
                Tutorial.instance.TutorIsEnd();
                Energy.instance.UseEnergy();
   
                hitPos = Raycast_HitPos(LeanTouch.Fingers[Mathf.Clamp(i, 0, LeanTouch.Fingers.Count - 1)]);

                if (hitPos == nullPos)
                {
                    touchObj.transform.position = hidePos;
                }
                else
                {
                    if (touchObj.transform.position == hidePos)
                    {
                        touchObj.transform.position = hitPos;
                    }
                    else
                    {
                        touchObj.transform.position = Vector3.Lerp(touchObj.transform.position, hitPos, 20f * Time.deltaTime);
                    }
                }

            }
            else
            {
                touchObj.transform.position = hidePos;
                hitPos = nullPos;
            }


            // Besides a hit for this slot, the line also needs mouse button 0 held.
            if (hitPos == nullPos || !Input.GetMouseButton(0))
            {
                electroLineObj.SetActive(false);
            }
            else
            {
                electroLineObj.SetActive(true);
                electroLineObj.transform.LookAt(touchObj.transform);
            }

        }

    }

    private Vector3 Raycast_HitPos(LeanFinger finger)
    {
        var ray = camera.ScreenPointToRay(finger.ScreenPosition);
        RaycastHit hit;

        // Произошло столкновение?
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
        {
            return hit.point;
        }
        return nullPos;
    }
}
