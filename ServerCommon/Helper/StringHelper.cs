/*
 * Builds random strings of lowercase ASCII letters from one shared Random created in the static
 * constructor.
 */
using System;

namespace ServerCommon.Helper
{
    public class StringHelper
    {
        private static Random mRandom;

        private static string[] mCodes = null;
        static StringHelper()
        {
            mRandom = new Random();
            mCodes = "a,b,c,d,e,f,g,h,i,j,k,l,m,n,o,p,q,r,s,t,u,v,w,x,y,z".Split(new char[] { ',' });
         }

        public static string GetRandomString(int length)
        {
            string result = string.Empty;
            // A length of 0 or below yields an empty string.
            for(int i = 0;i<length;i++)
            {
                result += mCodes[mRandom.Next(mCodes.Length)];
            }
            return result;
        }
    }
}
