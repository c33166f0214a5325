/*
 * Drives a single touch marker for a soft ball. Each frame, while UITouch reports a touch and
 * energy remains, it spends energy, keeps the slime sound playing and raycasts the pointer against
 * layer 8 to move touchObj toward the hit point. Without a touch or without energy, touchObj is
 * parked at hidePos and the sound stops. A touch with empty energy also opens the ads window.
 * OnBallTouched reports whether the pointer is over the ball.
 */
using UnityEngine;
using UnityEngine.Serialization;
    
public class PhysicsBall : MonoBehaviour
{
    protected Camera camera;
    
    [SerializeField]
    protected GameObject touchObj;
    /// <summary>
    /// hidePos parks the marker out of the way. nullPos is both the starting point and the "no hit"
    /// value that Raycast_HitPos returns.
    /// </summary>
    protected Vector3 hidePos = new Vector3(0, 0, -100);
    protected Vector3 nullPos = new Vector3(0, 0, -50);
    protected Vector3 hitPos;
    /// <summary>
    /// Only bit 8 is set (value 256), so the raycast sees colliders on layer 8 alone.
    /// </summary>
    protected int layerMask = 1 << 8;

    public UnityEventBool OnBallTouched;

    protected virtual void Start()
    {
        camera = FindObjectOfType<Camera>();
        // Unparented, so the marker moves in world space rather than with the ball.
        touchObj.transform.parent = null;
        touchObj.transform.position = nullPos;
        hitPos = nullPos;
 
    }

    protected virtual void Update()
    {
        if (UITouch.isTouch && Energy.instance.EnergyIsEmpty())
        {
            ADSWindow.instance.ShowADSWindow();
        }

        if (!UITouch.isTouch || Energy.instance.EnergyIsEmpty())
        {
            touchObj.transform.position = hidePos;
            SoundManager.instance.StopSound(SoundManager.ChooseSound.Slime);
            return;
        }

        Tutorial.instance.TutorIsEnd();
        // Energy is used once per frame while touching; UseEnergy counts the frame's time.
        Energy.instance.UseEnergy();
        if (!SoundManager.instance.IsPlaying())
        {
            SoundManager.instance.PlaySound(SoundManager.ChooseSound.Slime);
        }

        hitPos = Raycast_HitPos();

        if (hitPos == nullPos)
        {
            if (OnBallTouched != null)
                OnBallTouched.Invoke(false);

            touchObj.transform.position = hidePos;
        } 
        else
        {
            // After being hidden, the marker snaps to the hit point on the first frame.
            // OnBallTouched(true) fires only on later frames.
            if (touchObj.transform.position == hidePos)
            {
                touchObj.transform.position = hitPos;
            }
            else
            {
                if (OnBallTouched != null)
                    OnBallTouched.Invoke(true);

                // Moves 20 × deltaTime of the remaining distance, which is about a third per frame
                // at 60 fps. Past 0.05 s per frame, Lerp clamps the factor to 1 and the marker
                // snaps.
                touchObj.transform.position = Vector3.Lerp(touchObj.transform.position, hitPos, 20f * Time.deltaTime);
            }
        }
   }

    protected virtual Vector3 Raycast_HitPos()
    {
        // Конвертируем положение пальца/мыши в луч
        var ray = camera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        // Произошло столкновение?
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
        {
            return hit.point;
        }
        return nullPos;
    }
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.CompareTag("TouchObj"))
        {
            print("!!!!");
        }
    }
    private void OnCollisionExit(Collision collision)
    {
        if (collision.collider.CompareTag("TouchObj"))
        {
            print("????");
        }
    }
}
