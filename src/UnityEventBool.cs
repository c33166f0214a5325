/*
 * Serializable UnityEvent with a bool argument, so it appears in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class UnityEventBool : UnityEvent<bool> { }
