/*
 * Converts logical-order Arabic-script text into contextual presentation-form glyphs laid out in
 * visual right-to-left order. ToPersianText reads the input line by line and passes each line to
 * ShapeLine. It joins the shaped lines with a decoded separator and finally swaps ASCII digits for
 * Arabic-Indic ones. ShapeLine calls IsArabicLetter for each character and, for letters, asks
 * GetPresentationForm for the glyph that fits its raw neighbours, using the two lookup tables. It
 * then reverses the line while keeping each run of other characters in its original order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// PresentationForms maps each supported letter to four glyphs, indexed 0 isolated, 1 final, 2
/// initial, 3 medial. Each letter is keyed both by its base code point and by its isolated form.
/// Letters that never join forward repeat their isolated and final glyphs in slots 2 and 3.
/// JoiningTypes records, per code point, whether it joins the next letter and whether it joins the
/// previous one. Every entry has 1 in its second slot, so only the first slot tells letters apart.
/// </summary>
public static class StringCodec
{
    // isolated, final, initial, medial
    public static Dictionary<int, int[]> PresentationForms = new Dictionary<int, int[]>()
    {
        { 0xfe8d, new int[] { 0xfe8d, 0xfe8e, 0xfe8d, 0xfe8e } },
        { 0xfe8f, new int[] { 0xfe8f, 0xfe90, 0xfe91, 0xfe92 } },
        { 0xfb56, new int[] { 0xfb56, 0xfb57, 0xfb58, 0xfb59 } },
        { 0xfe95, new int[] { 0xfe95, 0xfe96, 0xfe97, 0xfe98 } },
        { 0xfe99, new int[] { 0xfe99, 0xfe9a, 0xfe9b, 0xfe9c } },
        { 0xfe9d, new int[] { 0xfe9d, 0xfe9e, 0xfe9f, 0xfea0 } },
        { 0xfb7a, new int[] { 0xfb7a, 0xfb7b, 0xfb7c, 0xfb7d } },
        { 0xfea1, new int[] { 0xfea1, 0xfea2, 0xfea3, 0xfea4 } },
        { 0xfea5, new int[] { 0xfea5, 0xfea6, 0xfea7, 0xfea8 } },
        { 0xfea9, new int[] { 0xfea9, 0xfeaa, 0xfea9, 0xfeaa } },
        { 0xfeab, new int[] { 0xfeab, 0xfeac, 0xfeab, 0xfeac } },
        { 0xfead, new int[] { 0xfead, 0xfeae, 0xfead, 0xfeae } },
        { 0xfeaf, new int[] { 0xfeaf, 0xfeb0, 0xfeaf, 0xfeb0 } },
        { 0xfb8a, new int[] { 0xfb8a, 0xfb8b, 0xfb8a, 0xfb8b } },
        { 0xfeb1, new int[] { 0xfeb1, 0xfeb2, 0xfeb3, 0xfeb4 } },
        { 0xfeb5, new int[] { 0xfeb5, 0xfeb6, 0xfeb7, 0xfeb8 } },
        { 0xfeb9, new int[] { 0xfeb9, 0xfeba, 0xfebb, 0xfebc } },
        { 0xfebd, new int[] { 0xfebd, 0xfebe, 0xfebf, 0xfec0 } },
        { 0xfec1, new int[] { 0xfec1, 0xfec2, 0xfec3, 0xfec4 } },
        { 0xfec5, new int[] { 0xfec5, 0xfec6, 0xfec7, 0xfec8 } },
        { 0xfec9, new int[] { 0xfec9, 0xfeca, 0xfecb, 0xfecc } },
        { 0xfecd, new int[] { 0xfecd, 0xfece, 0xfecf, 0xfed0 } },
        { 0xfed1, new int[] { 0xfed1, 0xfed2, 0xfed3, 0xfed4 } },
        { 0xfed5, new int[] { 0xfed5, 0xfed6, 0xfed7, 0xfed8 } },
        { 0xfb8e, new int[] { 0xfb8e, 0xfb8f, 0xfb90, 0xfb91 } },
        { 0xfb92, new int[] { 0xfb92, 0xfb93, 0xfb94, 0xfb95 } },
        { 0xfedd, new int[] { 0xfedd, 0xfede, 0xfedf, 0xfee0 } },
        { 0xfee1, new int[] { 0xfee1, 0xfee2, 0xfee3, 0xfee4 } },
        { 0xfee5, new int[] { 0xfee5, 0xfee6, 0xfee7, 0xfee8 } },
        { 0xfeed, new int[] { 0xfeed, 0xfeee, 0xfeed, 0xfeee } },
        { 0xfee9, new int[] { 0xfee9, 0xfeea, 0xfeeb, 0xfeec } },
        { 0xfbfc, new int[] { 0xfbfc, 0xfbfd, 0xfbfe, 0xfbff } },
        { 0xfe81, new int[] { 0xfe81, 0xfe82, 0xfe81, 0xfe82 } },
        { 1575, new int[] { 1575, 0xfe8e, 0xfe8d, 0xfe8e } },
        { 1576, new int[] { 1576, 0xfe90, 0xfe91, 0xfe92 } },
        { 1662, new int[] { 1662, 0xfb57, 0xfb58, 0xfb59 } },
        { 1578, new int[] { 1578, 0xfe96, 0xfe97, 0xfe98 } },
        { 1579, new int[] { 1579, 0xfe9a, 0xfe9b, 0xfe9c } },
        { 1580, new int[] { 1580, 0xfe9e, 0xfe9f, 0xfea0 } },
        { 1670, new int[] { 1670, 0xfb7b, 0xfb7c, 0xfb7d } },
        { 1581, new int[] { 1581, 0xfea2, 0xfea3, 0xfea4 } },
        { 1582, new int[] { 1582, 0xfea6, 0xfea7, 0xfea8 } },
        { 1583, new int[] { 1583, 0xfeaa, 0xfea9, 0xfeaa } },
        { 1584, new int[] { 1584, 0xfeac, 0xfeab, 0xfeac } },
        { 1585, new int[] { 1585, 0xfeae, 0xfead, 0xfeae } },
        { 1586, new int[] { 1586, 0xfeb0, 0xfeaf, 0xfeb0 } },
        { 1688, new int[] { 1688, 0xfb8b, 0xfb8a, 0xfb8b } },
        { 1587, new int[] { 1587, 0xfeb2, 0xfeb3, 0xfeb4 } },
        { 1588, new int[] { 1588, 0xfeb6, 0xfeb7, 0xfeb8 } },
        { 1589, new int[] { 1589, 0xfeba, 0xfebb, 0xfebc } },
        { 1590, new int[] { 1590, 0xfebe, 0xfebf, 0xfec0 } },
        { 1591, new int[] { 1591, 0xfec2, 0xfec3, 0xfec4 } },
        { 1592, new int[] { 1592, 0xfec6, 0xfec7, 0xfec8 } },
        { 1593, new int[] { 1593, 0xfeca, 0xfecb, 0xfecc } },
        { 1594, new int[] { 1594, 0xfece, 0xfecf, 0xfed0 } },
        { 1601, new int[] { 1601, 0xfed2, 0xfed3, 0xfed4 } },
        { 1602, new int[] { 1602, 0xfed6, 0xfed7, 0xfed8 } },
        { 1705, new int[] { 1705, 0xfb8f, 0xfb90, 0xfb91 } },
        { 1711, new int[] { 1711, 0xfb93, 0xfb94, 0xfb95 } },
        { 1604, new int[] { 1604, 0xfede, 0xfedf, 0xfee0 } },
        { 1605, new int[] { 1605, 0xfee2, 0xfee3, 0xfee4 } },
        { 1606, new int[] { 1606, 0xfee6, 0xfee7, 0xfee8 } },
        { 1608, new int[] { 1608, 0xfeee, 0xfeed, 0xfeee } },
        { 1607, new int[] { 1607, 0xfeea, 0xfeeb, 0xfeec } },
        { 1740, new int[] { 1740, 0xfbfd, 0xfbfe, 0xfbff } },
        { 1570, new int[] { 1570, 0xfe82, 0xfe81, 0xfe82 } },
        { 0xfef1, new int[] { 0xfef1, 0xfef2, 0xfef3, 0xfef4 } },
        { 0xfe93, new int[] { 0xfe93, 0xfe94, 0xfe93, 0xfe94 } },
        { 0xfeef, new int[] { 0xfeef, 0xfef0, 0xfeef, 0xfef0 } },
        { 0xfe85, new int[] { 0xfe85, 0xfe86, 0xfe85, 0xfe86 } },
        { 0xfe83, new int[] { 0xfe83, 0xfe84, 0xfe83, 0xfe84 } },
        { 0xfe87, new int[] { 0xfe87, 0xfe88, 0xfe87, 0xfe88 } },
        { 0xfed9, new int[] { 0xfed9, 0xfeda, 0xfedb, 0xfedc } },
        { 0xfe89, new int[] { 0xfe89, 0xfe8a, 0xfe8b, 0xfe8c } },
        { 1610, new int[] { 0xfef1, 0xfef2, 0xfef3, 0xfef4 } },
        { 1577, new int[] { 0xfe93, 0xfe94, 0xfe93, 0xfe94 } },
        { 1609, new int[] { 0xfeef, 0xfef0, 0xfeef, 0xfef0 } },
        { 1572, new int[] { 0xfe85, 0xfe86, 0xfe85, 0xfe86 } },
        { 1571, new int[] { 0xfe83, 0xfe84, 0xfe83, 0xfe84 } },
        { 1573, new int[] { 0xfe87, 0xfe88, 0xfe87, 0xfe88 } },
        { 1603, new int[] { 0xfed9, 0xfeda, 0xfedb, 0xfedc } },
        { 1574, new int[] { 0xfe89, 0xfe8a, 0xfe8b, 0xfe8c } }
    };

    // joins to the following letter, joins to the preceding letter
    public static Dictionary<int, int[]> JoiningTypes = new Dictionary<int, int[]>()
    {
        { 0xfe8d, new int[2] { 0, 1 } },
        { 0xfe8f, new int[2] { 1, 1 } },
        { 0xfb56, new int[2] { 1, 1 } },
        { 0xfe95, new int[2] { 1, 1 } },
        { 0xfe99, new int[2] { 1, 1 } },
        { 0xfe9d, new int[2] { 1, 1 } },
        { 0xfb7a, new int[2] { 1, 1 } },
        { 0xfea1, new int[2] { 1, 1 } },
        { 0xfea5, new int[2] { 1, 1 } },
        { 0xfea9, new int[2] { 0, 1 } },
        { 0xfeab, new int[2] { 0, 1 } },
        { 0xfead, new int[2] { 0, 1 } },
        { 0xfeaf, new int[2] { 0, 1 } },
        { 0xfb8a, new int[2] { 0, 1 } },
        { 0xfeb1, new int[2] { 1, 1 } },
        { 0xfeb5, new int[2] { 1, 1 } },
        { 0xfeb9, new int[2] { 1, 1 } },
        { 0xfebd, new int[2] { 1, 1 } },
        { 0xfec1, new int[2] { 1, 1 } },
        { 0xfec5, new int[2] { 1, 1 } },
        { 0xfec9, new int[2] { 1, 1 } },
        { 0xfecd, new int[2] { 1, 1 } },
        { 0xfed1, new int[2] { 1, 1 } },
        { 0xfed5, new int[2] { 1, 1 } },
        { 0xfb8e, new int[2] { 1, 1 } },
        { 0xfb92, new int[2] { 1, 1 } },
        { 0xfedd, new int[2] { 1, 1 } },
        { 0xfee1, new int[2] { 1, 1 } },
        { 0xfee5, new int[2] { 1, 1 } },
        { 0xfeed, new int[2] { 0, 1 } },
        { 0xfee9, new int[2] { 1, 1 } },
        { 0xfbfc, new int[2] { 1, 1 } },
        { 0xfe81, new int[2] { 0, 1 } },

        { 1575, new int[] { 0, 1 } },
        { 1576, new int[] { 1, 1 } },
        { 1662, new int[] { 1, 1 } },
        { 1578, new int[] { 1, 1 } },
        { 1579, new int[] { 1, 1 } },
        { 1580, new int[] { 1, 1 } },
        { 1670, new int[] { 1, 1 } },
        { 1581, new int[] { 1, 1 } },
        { 1582, new int[] { 1, 1 } },
        { 1583, new int[] { 0, 1 } },
        { 1584, new int[] { 0, 1 } },
        { 1585, new int[] { 0, 1 } },
        { 1586, new int[] { 0, 1 } },
        { 1688, new int[] { 0, 1 } },

        { 1587, new int[] { 1, 1 } },
        { 1588, new int[] { 1, 1 } },
        { 1589, new int[] { 1, 1 } },
        { 1590, new int[] { 1, 1 } },
        { 1591, new int[] { 1, 1 } },
        { 1592, new int[] { 1, 1 } },
        { 1593, new int[] { 1, 1 } },
        { 1594, new int[] { 1, 1 } },
        { 1601, new int[] { 1, 1 } },
        { 1602, new int[] { 1, 1 } },
        { 1705, new int[] { 1, 1 } },
        { 1711, new int[] { 1, 1 } },

        { 1604, new int[] { 1, 1 } },
        { 1605, new int[] { 1, 1 } },
        { 1606, new int[] { 1, 1 } },
        { 1608, new int[] { 0, 1 } },
        { 1607, new int[] { 1, 1 } },
        { 1740, new int[] { 1, 1 } },

        { 1570, new int[] { 0, 1 } },

        { 65265, new int[2] { 1, 1 } },
        { 65171, new int[2] { 0, 1 } },
        { 65263, new int[2] { 0, 1 } },
        { 65157, new int[2] { 0, 1 } },
        { 65155, new int[2] { 0, 1 } },
        { 65159, new int[2] { 0, 1 } },
        { 65241, new int[2] { 1, 1 } },
        { 65161, new int[2] { 1, 1 } },
        { 1610, new int[2] { 1, 1 } },
        { 1577, new int[2] { 0, 1 } },
        { 1609, new int[2] { 0, 1 } },
        { 1572, new int[2] { 0, 1 } },
        { 1571, new int[2] { 0, 1 } },
        { 1573, new int[2] { 0, 1 } },
        { 1603, new int[2] { 1, 1 } },
        { 1574, new int[2] { 1, 1 } }
    };

    /// <summary>
    /// StringReader splits on \r, \n or \r\n, so mixed line breaks all become the decoded
    /// separator, and a trailing break adds no empty line. A null input makes the StringReader
    /// constructor throw ArgumentNullException.
    /// </summary>
    public static string ToPersianText(this string input)
    {
        string resultText = string.Empty;
        using (StringReader lines = new StringReader(input))
        {
            string line;
            // This flag is set only after the first line, so the separator goes between lines and
            // never before the first or after the last. Empty input yields an empty string.
            bool addSeparator = false;
            while ((line = lines.ReadLine()) != null)
            {
                if (addSeparator)
                {
                    resultText += StringDecoder.Decode(
                        new byte[] { 194, 213, 200, 28, 98, 20, 167, 98, 7, 84, 111, 57, 160, 236, 23, 177, 134, 55, 234, 196, 199, 204, 16, 184, 79, 151, 133, 59, 175, 202, 114, 53, 11, 186, 184, 31, 176, 175, 117, 42, 152, 98, 221, 85, 105, 67, 215, 114, 249, 102, 162, 89, 119, 5, 84, 217, 177, 225, 34, 208, 233, 103, 135, 3 },
                        new byte[] { 200, 59, 89, 147, 177, 88, 30, 101, 34, 5, 225, 127, 136, 86, 38, 169, 172, 25, 109, 69, 124, 43, 239, 40, 68, 6, 210, 63, 222, 100, 115, 211, 212, 39, 90, 226, 140, 69, 123, 186, 8, 130, 214, 241, 175, 161, 191, 153, 199, 75, 197, 144, 80, 77, 74, 218, 50, 30, 143, 56, 23, 141, 5, 45 });
                }
                resultText += ShapeLine(line);
                addSeparator = true;
            }
        }

        // Digits are swapped only after shaping, so ShapeLine treats ASCII digits as non-letters
        // and keeps each number's digit order. Each ASCII digit becomes the Arabic-Indic digit at
        // the same index, e.g. '7' becomes '٧'.
        char[] asciiDigits = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

        char[] arabicDigits = { '٠', '١', '٢', '٣', '٤', '٥', '٦', '٧', '٨', '٩' };

        for (int i = 0; i < asciiDigits.Length; i++)
        {
            resultText = resultText.Replace(asciiDigits[i], arabicDigits[i]);
        }
        return resultText;
    }

    /// <summary>
    /// Take letters A and B, then "12", then letter C. The loop builds [A', B', '2', '1', C'],
    /// because each pending run of non-letters is reversed before the next letter is appended. The
    /// final whole-list reversal gives [C', '1', '2', B', A']. Letters therefore read right to left
    /// while the digit run keeps its order. Empty input returns an empty string.
    /// </summary>
    public static string ShapeLine(string input)
    {
        char[] characters = input.ToCharArray();
        char form;
        List<char> otherChars = new List<char>();
        List<char> outputString = new List<char>();
        for (int i = 0; i < characters.Length; i++)
        {
            if (IsArabicLetter(characters[i]))
            {
                // The neighbours are the raw input characters, not their shaped forms. At either
                // end of the line the missing neighbour is passed as 0, which appears in neither
                // table and so counts as non-joining.
                form = GetPresentationForm(i == 0 ? 0 : Convert.ToInt32(characters[i - 1]), Convert.ToInt32(characters[i]), i == characters.Length - 1 ? 0 : Convert.ToInt32(characters[i + 1]));
                // Reversing the pending run here cancels out against the whole-list reversal at
                // the end, restoring the run's original order.
                otherChars.Reverse();
                outputString.AddRange(otherChars);
                outputString.Add(form);
                otherChars.Clear();
            }
            else
            {
                otherChars.Add(characters[i]);
            }
        }
        // This flushes a trailing run of non-letters, which would otherwise be dropped.
        otherChars.Reverse();
        outputString.AddRange(otherChars);
        outputString.Reverse();
        return new string(outputString.ToArray());
    }

    /// <summary>
    /// The form index is beforeSelect + afterSelect * 2. For example, previous 1576 (joins forward,
    /// 1) and next 1575 (accepts a join, 1) give 1 + 2 = 3, the medial form. A space before 1575
    /// gives 0 + 2 = 2, the initial form. The current letter's own joining type is never consulted;
    /// non-joining letters rely on their repeated slots, so 1575 at index 2 still yields its
    /// isolated glyph.
    /// </summary>
    public static char GetPresentationForm(int before, int c, int after)
    {
        int beforeSelect = 0;
        int afterSelect = 0;
        // Slot 0 of the previous character says whether it connects forward into this one.
        if (JoiningTypes.TryGetValue(before, out int[] joining))
        {
            beforeSelect = joining[0];
        }
        else
        {
            beforeSelect = 0;
        }
        // Slot 1 of the next character says whether it accepts a connection from this one. Every
        // entry holds 1 there, so any known code point after the letter counts as joining.
        if (JoiningTypes.TryGetValue(after, out joining))
        {
            afterSelect = joining[1];
        }
        else
        {
            afterSelect = 0;
        }
        if (PresentationForms.TryGetValue(c, out int[] forms))
        {
            // These table values are all below 0x10000, so ConvertFromUtf32 returns a one-char
            // string and taking [0] loses nothing.
            return char.ConvertFromUtf32(forms[beforeSelect + afterSelect * 2])[0];
        }
        // Code points missing from PresentationForms come back unchanged. From ShapeLine, c always
        // lies in the ranges IsArabicLetter accepts, so it is never a surrogate value that
        // ConvertFromUtf32 rejects.
        return char.ConvertFromUtf32(c)[0];
    }

    /// <summary>
    /// This accepts the Arabic block U+0600–U+06FF, which also holds Arabic punctuation and
    /// Arabic-Indic digits, and Presentation Forms-B U+FE70–U+FEFF. The 0xFBxx glyphs used as table
    /// keys, such as 0xfb56, fall outside both ranges. Such characters in the input are therefore
    /// only reordered as non-letters and never reshaped.
    /// </summary>
    public static bool IsArabicLetter(char character)
    {
        int code = Convert.ToInt32(character);
        if ((code >= 0x0600 && code <= 0x06FF) || (code >= 0xFE70 && code <= 0xFEFF))
        {
            return true;
        }

        return false;
    }
}
