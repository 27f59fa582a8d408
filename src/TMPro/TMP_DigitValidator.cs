/*
 * Provides a TextMeshPro input validator that accepts only digits. It adds each digit to the end
 * of the text, whatever pos is, and moves the caret on by one.
 */
using TMPro;
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// Example of an InputField Validator that only accepts digits.
    /// </summary>

    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function that only accepts digits.
        public override char Validate(ref string text, ref int pos, char ch)
        {
            if (ch >= '0' && ch <= '9')
            {
				text += ch;
                pos += 1;
                return ch;
            }

            // Any other character returns the null character and leaves text and pos unchanged.
            return (char)0;
        }
    }
	

}
