using System;
using System.Text.RegularExpressions;

namespace PlatformCommon.Helper
{
    public class G_StringTo
    {
        public static string toLower(string strs)
        {
            string strs1 = strs;
            char[] strunch = strs1.ToCharArray();
            Regex reg2 = new Regex("[A-Z]");
            strs1 = "";
            foreach (char ch in strunch)
            {
                if (reg2.IsMatch(ch.ToString()))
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
            string strs1 = strs;
            char[] strunch = strs1.ToCharArray();
            Regex reg2 = new Regex("[a-z]");
            strs1 = "";
            foreach (char ch in strunch)
            {
                if (reg2.IsMatch(ch.ToString()))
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
