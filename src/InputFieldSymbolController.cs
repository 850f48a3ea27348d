/*
 * Filters an InputField as the user types, keeping only letters, digits and whitespace; for
 * example "a-b c!" becomes "ab c".
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class InputFieldSymbolController : MonoBehaviour 
{
    [SerializeField]
    private InputField inputField;

    private void Start()
    {
        inputField.onValueChanged.AddListener(UpdateText);
    }

    private void UpdateText(string text)
    {
        var stringBuilder = new StringBuilder();
        for( int i = 0; i < text.Length; i++ )
        {
            if(char.IsLetterOrDigit(text[i]) || char.IsWhiteSpace(text[i]))
            {
                stringBuilder.Append(text[i]);
            }
        }
        // Writing the filtered text back can raise onValueChanged again, but that second pass
        // keeps every character, so the text settles.
        inputField.text = stringBuilder.ToString();
    }
}
