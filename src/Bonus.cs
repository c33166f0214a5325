/*
 * Serializable settings; CoinPanel.OnChangeAddingCoinsPerSeconds copies AddCoinIntervalInSec as
 * its coin interval.
 */
using System;
using UnityEngine;

[Serializable]
public class Bonus
{
    public string Name;
    public float TouchTimeIntervalToReachInSeconds;
    public float AddCoinIntervalInSec;
}
