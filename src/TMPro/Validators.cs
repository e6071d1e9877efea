/*
 * Two TextMeshPro input validators that accept only the characters '0' to '9' and return '\0' for
 * any other character. The digit validator appends each digit and moves the caret one step. The
 * phone validator appends the digit together with the punctuation that belongs at the current text
 * length, so typing 1234567890 builds "(123) 456-7890".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

namespace TMPro
{
    [Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            if (ch < '0' || ch > '9')
                return '\0';

            // Every case from 0 up to length runs, but only the case equal to the current length
            // appends, and the last case to run leaves pos at the new end of the text. Example:
            // "(12" has length 3 and typing 3 hits case 3, which gives "(123) " with pos 6. Cases
            // 1, 4, 5 and 9 cover texts cut short inside the punctuation, so "(123)" plus 4 gives
            // "(123) 4". At length 14 no case appends.
            int length = text.Length;

            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    case 0:
                        if (i == length)
                            text = "(" + ch;

                        pos = 2;
                        break;
                    case 1:
                        if (i == length)
                            text += ch;

                        pos = 2;
                        break;
                    case 2:
                        if (i == length)
                            text += ch;

                        pos = 3;
                        break;
                    case 3:
                        if (i == length)
                            text += ch + ") ";

                        pos = 6;
                        break;
                    case 4:
                        if (i == length)
                            text += ") " + ch;

                        pos = 7;
                        break;
                    case 5:
                        if (i == length)
                            text += " " + ch;

                        pos = 7;
                        break;
                    case 6:
                        if (i == length)
                            text += ch;

                        pos = 7;
                        break;
                    case 7:
                        if (i == length)
                            text += ch;

                        pos = 8;
                        break;
                    case 8:
                        if (i == length)
                            text += ch + "-";

                        pos = 10;
                        break;
                    case 9:
                        if (i == length)
                            text += "-" + ch;

                        pos = 11;
                        break;
                    case 10:
                        if (i == length)
                            text += ch;

                        pos = 11;
                        break;
                    case 11:
                        if (i == length)
                            text += ch;

                        pos = 12;
                        break;
                    case 12:
                        if (i == length)
                            text += ch;

                        pos = 13;
                        break;
                    case 13:
                        if (i == length)
                            text += ch;

                        pos = 14;
                        break;
                }
            }

            return ch;
        }
    }
    [Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        /// <summary>
        /// Appends at the end of the text whatever pos is, then moves pos forward by one.
        /// </summary>
        public override char Validate(ref string text, ref int pos, char ch)
        {
            if (ch < '0' || ch > '9')
                return '\0';

            text += ch;
            pos += 1;
            return ch;
        }
    }

}
