/*
 * Each frame, while the screen is touched and energy remains, spends energy, keeps the slime sound
 * playing and raycasts the pointer against layer 8. A hit sets each bubble's target size by its
 * distance from the hit point and raises OnBallTouched(true). A miss or a released touch resets
 * the bubbles and stops the sound. A coroutine started in OnEnable eases the scale toward 95%
 * while touched. BallCustomization may overwrite the static colours.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Ball : MonoBehaviour
{
    #region Variables
    int layerMask = (1 << 8);

    Camera camera;

    [SerializeField]
    float closeDistance = 1f;

    [SerializeField]
    Bubble[] Bubbles;
    float ballsize, targetballsize;

    bool touch = false, canTouch = true;
    public static Color BallDefaultColor { get; set; }
    public static Color BubbleTargetColor { get; set; }
    Color _BubbleTargetColor = Color.red;

    public static Ball instance;
    public UnityEventBool OnBallTouched;
    #endregion

    void Awake(){
        BallDefaultColor = GetComponent<MeshRenderer>().material.color;
		BubbleTargetColor = _BubbleTargetColor;

        ballsize = transform.localScale.x;
        targetballsize = ballsize;

        instance = this;
    }

    void OnEnable()
    {
        camera = FindObjectOfType<Camera>();
        StartCoroutine(BallSizeChange());
    }

    void Update()
    {
        // With energy empty, a held touch calls ShowADSWindow on every frame it lasts, then takes
        // the early return below.
        if (UITouch.isTouch && Energy.instance.EnergyIsEmpty())
        {
            ADSWindow.instance.ShowADSWindow();
        }
        

        if (!UITouch.isTouch || Energy.instance.EnergyIsEmpty())
        {
        
            BubblesDisable();
            SoundManager.instance.StopSound(SoundManager.ChooseSound.Slime);
            return;
        }

        Tutorial.instance.TutorIsEnd();
        Energy.instance.UseEnergy();

        if (!SoundManager.instance.IsPlaying())
        {
            SoundManager.instance.PlaySound(SoundManager.ChooseSound.Slime);
        }

        Vector3 hitPos = Raycast_HitPos();
        // Vector3.zero doubles as the no-hit marker, so a hit exactly at the world origin counts
        // as a miss.
        if (hitPos != Vector3.zero)
        {
            OnBallTouched?.Invoke(true);
            BubblesEnable(hitPos);
        }
        else
        {
            BubblesDisable();
            OnBallTouched?.Invoke(false);
        }
    }

    public void BubblesChangeDefaultColor(){
        for(int i = 0; i < Bubbles.Length; i++){
            Bubbles[i].BubbleMesh.material.color = BallDefaultColor;
        }
    }

    private Vector3 Raycast_HitPos(){
        Ray camRay = camera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;

        if (Physics.Raycast(camRay, out hitInfo, Mathf.Infinity, layerMask)) {
            return hitInfo.point;
        } else {
            return Vector3.zero;
        }
    }

    IEnumerator BallSizeChange(){
        while(true){
            if (touch)
            {
                targetballsize = ballsize * 0.95f;
            }
            else
            {
                targetballsize = ballsize;
            }

            // With t = deltaTime × 10, about a sixth of the remaining gap closes per frame at 60
            // fps (10/60), an exponential ease.
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(targetballsize, targetballsize, targetballsize), Time.deltaTime * 10f);
            yield return null;
        }
    }

    private void BubblesEnable(Vector3 hitPos){
        for(int i = 0; i < Bubbles.Length; i++){
            // Bubbles farther than closeDistance get true and nearer ones false. With
            // closeDistance 1, a bubble 1.5 units away gets true.
            if (Vector3.Distance(Bubbles[i].gameObject.transform.position, hitPos) > closeDistance)
            {
                Bubbles[i].ChangeTargetSize(true);
            }
            else
            {
                Bubbles[i].ChangeTargetSize(false);
            }
        }

        touch = true;
        canTouch = false;
    }

    private void BubblesDisable(){
        for (int i = 0; i < Bubbles.Length; i++)
        {
            Bubbles[i].ChangeTargetSize(false);
        }

        touch = false;
        canTouch = true;
    }
}
