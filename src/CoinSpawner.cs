/*
 * Pools flying coin UI elements on a stack. DoCoinFly reuses a pooled coin, or creates one when
 * the stack is empty, and ResetCoin returns a coin to the pool, hidden and at full alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CoinSpawner : MonoBehaviour
{
    [SerializeField] FlyingCoinUI FlyingCoinUIPrefab;
    [SerializeField] Stack<FlyingCoinUI> flyingCoinUIStack = new Stack<FlyingCoinUI>();

    public UnityEvent OnCoinReachedTarget;

    public void DoCoinFly()
    {
        Vector3 position = Input.mousePosition;

        // A new coin is pushed and then popped straight away, so the pool only grows when every
        // coin is already in flight.
        if (flyingCoinUIStack.Count == 0)
        {
            FlyingCoinUI flyingCoinUI = Instantiate(FlyingCoinUIPrefab);
            flyingCoinUI.transform.SetParent(transform, false);
            flyingCoinUI.transform.localScale = Vector3.one;
            flyingCoinUIStack.Push(flyingCoinUI);
        }

        FlyingCoinUI newFlyingCoinUI = flyingCoinUIStack.Pop();
        newFlyingCoinUI.gameObject.SetActive(true);
        newFlyingCoinUI.DoFlyToTheTarget(this);
    }

    public void ResetCoin(FlyingCoinUI flyingCoinUI)
    {
        flyingCoinUIStack.Push(flyingCoinUI);
        flyingCoinUI.CanvasGroup.alpha = 1f;
        flyingCoinUI.gameObject.SetActive(false);
    }
}
