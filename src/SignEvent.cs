/*
 * Serializable UnityEvent that carries a string, here the sign's message.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class SignEvent : UnityEvent<string>
{
}
