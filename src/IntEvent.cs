/*
 * Serializable UnityEvent with one int argument, so it can be wired up in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class IntEvent : UnityEvent<int>
{
}
