/*
 * Serializable UnityEvent with a Bonus argument, so it appears in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class UnityEventBonus : UnityEvent<Bonus> { }
