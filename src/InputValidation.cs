/*
 * Uppercases each character typed into the attached InputField by hooking its validation callback
 * in Start, so letters are converted before they are inserted.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InputValidation : MonoBehaviour
{

	InputField input;

    // Use this for initialization
    void Start()
    {
        this.input = GetComponent<InputField>();
        this.input.onValidateInput += delegate (string input, int charIndex, char addedChar) { return UpperCase(addedChar); };
    }

    public char UpperCase(char ch)
    {
        return char.ToUpper(ch);
    }
}
