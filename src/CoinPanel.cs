/*
 * Shows and changes the coin balance. While touching, a coroutine adds one coin per interval, and
 * BallsManager purchases subtract the price through OnBallWasBoughtForCoins. Each change writes
 * CoinManager.Count, which reruns BallsManager's affordability checks, and then rewrites the
 * counter text. DoPuls scales the icon up and back down as feedback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CoinPanel : MonoBehaviour
{
    [SerializeField] float addCoinIntervalInSec = 1f;

    private bool isAddingCoinsStopped = true;

    [SerializeField] BallsManager ballsManager;
    [SerializeField] Image bubbleIcon;
    public Animator IconAnimator;
    [SerializeField] Text countText;
    private Coroutine doBubbleIconPulseCoroutine;
    private Coroutine addCoinsWhileTouchingCoroutine;
    public UnityEvent OnMoneyAdded;
    public static CoinPanel instance;

    private void Start()
    {
        // The first CoinPanel to run Start keeps the instance slot.
        if (instance == null)
        {
            instance = GetComponent<CoinPanel>();
        }
        IconAnimator.speed = 0;
        countText.text = CoinManager.Count.ToString();
        ballsManager.OnBallWasBoughtForCoins += SubtractCoins;
    }

    public void StartAddingCoins()
    {
        // Only one adding coroutine runs at a time; calls made while it is running do nothing.
        if(addCoinsWhileTouchingCoroutine != null)
        {
            return;
        }
        addCoinsWhileTouchingCoroutine = StartCoroutine(AddCoinsWhileDraggingCoroutine());
    }

    public void StopAddingCoins()
    {
        if(addCoinsWhileTouchingCoroutine == null)
        {
            return;
        }
        StopCoroutine(addCoinsWhileTouchingCoroutine);
        addCoinsWhileTouchingCoroutine = null;
        // The interval is reset here, so a bonus set through OnChangeAddingCoinsPerSeconds lasts
        // only until adding stops.
        addCoinIntervalInSec = 1f;
    }

    private IEnumerator AddCoinsWhileDraggingCoroutine()
    {
        while (true)
        {
            // The interval is read again on each pass, so a bonus takes effect from the next wait;
            // the first coin arrives one full interval after starting.
            yield return new WaitForSeconds(addCoinIntervalInSec);
            CoinManager.Count++;
            countText.text = CoinManager.Count.ToString();
            OnMoneyAdded?.Invoke();
        }
    }

    public void OnChangeAddingCoinsPerSeconds(Bonus bonus)
    {
        addCoinIntervalInSec = bonus.AddCoinIntervalInSec;
    }

    public void AddCoins(int count)
    {
        CoinManager.Count += count;
        countText.text = CoinManager.Count.ToString();
    }

    public void SubtractCoins(int count)
    {
        CoinManager.Count -= count;
        countText.text = CoinManager.Count.ToString();
    }

    public void DoPuls()
    {
        if (doBubbleIconPulseCoroutine != null)
            StopCoroutine(doBubbleIconPulseCoroutine);
        // A new pulse starts from the current scale. MoveTowards at 10 units per second covers the
        // roughly 0.87 distance between scale 1 and 1.5 in about 0.09 s each way.
        doBubbleIconPulseCoroutine = StartCoroutine(DoPulsCoroutine());
    }

    private IEnumerator DoPulsCoroutine()
    {
        Vector3 targetScale = Vector3.one * 1.5f;
        while (bubbleIcon.transform.localScale != targetScale)
        {
            bubbleIcon.transform.localScale = Vector3.MoveTowards(bubbleIcon.transform.localScale, targetScale, Time.deltaTime * 10f);
            yield return null;
        }

        while (bubbleIcon.transform.localScale != Vector3.one)
        {
            bubbleIcon.transform.localScale = Vector3.MoveTowards(bubbleIcon.transform.localScale, Vector3.one, Time.deltaTime * 10f);
            yield return null;
        }
    }
}
