/*
 * Changes the case of ASCII letters only. Each character is tested against a one-letter regex and
 * lowered or raised on a match, while digits, symbols and non-ASCII letters such as "é" pass
 * through unchanged. For example, "aBé1" gives "abé1" from toLower and "ABé1" from toUpper.
 */
using System;
using System.Text.RegularExpressions;

namespace PlatformCommon.Helper
{
    public class G_StringTo
    {
        public static string toLower(string strs)
        {
            // A null argument throws here, before any conversion.
            char[] chars = strs.ToCharArray();
            Regex reg = new Regex("[A-Z]");
            string strs1 = "";
            foreach (char ch in chars)
            {
                if (reg.IsMatch(ch.ToString()))
                {
                    strs1 += ch.ToString().ToLower();
                }
                else
                {
                    strs1 += ch.ToString();
                }
            }


            return strs1;

        }
        public static string toUpper(string strs)
        {
            char[] chars = strs.ToCharArray();
            Regex reg = new Regex("[a-z]");
            string strs1 = "";
            foreach (char ch in chars)
            {
                if (reg.IsMatch(ch.ToString()))
                {
                    strs1 += ch.ToString().ToUpper();
                }
                else
                {
                    strs1 += ch.ToString();
                }
            }
            return strs1;
        }

    }
}
