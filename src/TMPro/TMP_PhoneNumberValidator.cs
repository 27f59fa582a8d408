/*
 * Shapes typed digits into a phone layout with brackets, a space and a dash, which it inserts
 * itself. It rejects non-digits and writes a log line on every call.
 */
using TMPro;
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// Example of an InputField Validator that only accepts digits.
    /// </summary>

    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function that accepts a valid phone format (XXX) XXX-XXXX.
        public override char Validate(ref string text, ref int pos, char ch)
        {

			Debug.Log("Trying to validate...");
			if (ch >= '0' && ch <= '9')
            {
               // Only the pass where i equals the current length appends, and every pass
               // overwrites pos, so both depend on text.Length alone. Example: "(12" with '3'
               // reaches case 3, giving "(123) " and pos 6.
               for (int length = text.Length, i = 0; i < length + 1; i++)
			   {
				   switch (i)
				   {
						case 0 :
							if(i == length)text = "(" + ch;
							pos = 2;
							continue;
						case 1:
							if(i == length)text += ch;
							pos = 2;
							continue;
						case 2:
							if(i == length)text += ch;
							pos = 3;
							continue;
						case 3:
							if(i == length)text += ch + ") ";
							pos = 6;
							continue;
						// Cases 4, 5 and 9 handle text that lacks the separator an earlier case
						// would have added, and insert it before the digit.
						case 4 :
							if(i == length)text += ") " + ch;
							pos = 7;
							continue;
						case 5:
							if(i == length) text += " " + ch;
							pos = 7;
							continue;
						case 6:
							if(i == length)text += ch;
							pos = 7;
							continue;
						case 7 :
							if(i == length)text += ch;
							pos = 8;
							continue;
						case 8:
							if(i == length)text += ch + "-";
							pos = 10;
							continue;
						case 9:
							if(i == length)text += "-" + ch;
							pos = 11;
							continue;
						case 10:
							if(i == length)text += ch;
							pos = 11;
							continue;
						case 11:
							if(i == length)text += ch;
							pos = 12;
							continue;
						case 12:
							if(i == length)text += ch;
							pos = 13;
							continue;
						// After case 13 the text is 14 characters long. Longer text matches no
						// case, so the digit is not appended and pos ends at 14.
						case 13:
							if(i == length)text += ch;
							pos = 14;
							continue;
					}
				}
                return ch;
            }

            return (char)0;
        }
    }
	

}
