/*
 * Animates a UI coin from the mouse position to the object tagged BubbleIcon in about
 * TimeToTargetInSec seconds, fading it in as it nears. On arrival it invokes the spawner's
 * OnCoinReachedTarget and hands itself back through ResetCoin. The CanvasGroup, spawner and target
 * are looked up only while still unset, so later flights reuse them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class FlyingCoinUI : MonoBehaviour
{
    public float TimeToTargetInSec = 1.0f;

    [HideInInspector] public CanvasGroup CanvasGroup;
    CoinSpawner coinSpawner;
    Transform targetTransform;
    Vector3 currentVelocity;

    public void DoFlyToTheTarget(CoinSpawner coinSpawner)
    {
        StartCoroutine(FlyToTheTarget(coinSpawner));
    }

    IEnumerator FlyToTheTarget(CoinSpawner coinSpawner)
    {
        if (CanvasGroup == null)
        {
            CanvasGroup = GetComponent<CanvasGroup>();
        }

        if (this.coinSpawner == null)
        {
            this.coinSpawner = coinSpawner;
        }

        if (targetTransform == null)
        {
            targetTransform = GameObject.FindGameObjectWithTag("BubbleIcon").transform;
        }

        transform.position = Input.mousePosition;
        float dist = Vector3.Distance(transform.position, targetTransform.position);
        // Speed is fixed from the starting distance, so each axis moves at a constant rate.
        float distPerSec = dist / TimeToTargetInSec;
        float distRatio = 1 / dist;

        Vector3 currPos = transform.position;
        while (transform.position != targetTransform.position)
        {
            float currDist = Vector3.Distance(transform.position, targetTransform.position);
            // ratio is the fraction of the start distance already covered; alpha trails it by
            // 0.25, so at halfway the coin is at alpha 0.25.
            float ratio = 1 - (currDist * distRatio);
            CanvasGroup.alpha = ratio - 0.25f;

            // Only x and y move; z keeps its starting value.
            currPos.x = Mathf.MoveTowards(transform.position.x, targetTransform.position.x, distPerSec * Time.deltaTime);
            currPos.y = Mathf.MoveTowards(transform.position.y, targetTransform.position.y, distPerSec * Time.deltaTime);
            transform.position = currPos;

            yield return null;
        }

        coinSpawner.OnCoinReachedTarget?.Invoke();
        coinSpawner.ResetCoin(this);
    }
}
