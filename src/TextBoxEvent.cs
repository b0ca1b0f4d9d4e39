/*
 * Serializable UnityEvent whose four arguments match HandleTextBoxEvent's parameters.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class TextBoxEvent : UnityEvent<string[], int, bool, bool>
{
}
