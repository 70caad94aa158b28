using System;

namespace ServerCommon.Helper
{
    //注册ID计算对照
    public  class ServerID
    {
        /// <summary>
        /// 求得标识占用的字节数和子掩码
        /// </summary>
        /// <param name="maskLen">字节数</param>
        /// <param name="submask">子掩码</param>
        /// <param name="dwMask">掩码</param>
        public static void SDCalcMasks(int[] maskLen, int[] submask, int dwMask)
        {
            for (int i = 0; i < 4; ++i)
            {
                maskLen[i] = (dwMask >> 8 * i) & 0xFF;
                submask[i] = 1;
                submask[i] = (submask[i] << maskLen[i]) - 1;
            }
        }

        /// <summary>
        /// 把服务器ID从int转为字符串
        /// </summary>
        /// <param name="dwServerID">要转换的整数</param>
        /// <param name="dwMask">掩码</param>
        /// <returns>转换得到的字符串</returns>
        public static string SDServerIDUtoa(int dwServerID, int dwMask = 134744072)
        {
            int[] maskLen = new int[4];//每种标识的字节数
            int[] submask = new int[4];//子掩码
            SDCalcMasks(maskLen, submask, dwMask);//初始化字节数与子掩码  

            int[] dw = new int[4];
            // The field widths are summed from the low end, so a mask with unequal widths still
            // cuts the fields in the right place.
            dw[0] = (dwServerID >> (maskLen[0] + maskLen[1] + maskLen[2])) & submask[3];
            dw[1] = (dwServerID >> (maskLen[0] + maskLen[1])) & submask[2];
            dw[2] = (dwServerID >> (maskLen[0])) & submask[1];
            dw[3] = dwServerID & submask[0];
            return string.Format("{0}-{1}-{2}-{3}", dw[3], dw[2], dw[1], dw[0]);
        }

        /// <summary>
        /// Returns the second-lowest field, the same value as the second part of the string
        /// SDServerIDUtoa gives.
        /// </summary>
        public static int GetServerType(int dwServerID, int dwMask = 134744072)
        {
            int[] maskLen = new int[4];//每种标识的字节数
            int[] submask = new int[4];//子掩码
            SDCalcMasks(maskLen, submask, dwMask);//初始化字节数与子掩码  

            int[] dw = new int[4];
            dw[0] = (dwServerID >> (maskLen[0] + maskLen[1] + maskLen[2])) & submask[3];
            dw[1] = (dwServerID >> (maskLen[0] + maskLen[1])) & submask[2];
            dw[2] = (dwServerID >> (maskLen[0])) & submask[1];
            dw[3] = dwServerID & submask[0];

            return dw[2]; //大类别标识
        }
        /// <summary>
        /// 把服务器ID字符串转换为整数
        /// </summary>
        /// <param name="pszServerID">要转换的字符串</param>
        /// <returns>转换的整数</returns>
        public static uint SDServerIDAtou(string pszServerID)
        {
            uint[] value = new uint[4];
            int index = pszServerID.IndexOf("-");
            // With fewer than three dashes the parts that are not read stay 0. A string with no
            // dash gives 0.
            if (index >= 0)//找到第一个"-"
            {
                string stemp = pszServerID.Substring(0, index);
                // Convert.ToUInt32 throws FormatException on non-numeric text and
                // OverflowException on values above uint range.
                value[0] = Convert.ToUInt32(stemp);
                //找第二个
                int index2 = pszServerID.IndexOf("-", index + 1);
                if (index2 >= 0)
                {
                    stemp = pszServerID.Substring(index + 1, index2 - index - 1);
                    value[1] = Convert.ToUInt32(stemp);
                    index = index2 + 1;
                    //找第三个
                    index2 = pszServerID.IndexOf("-", index);
                    if (index2 >= 0)
                    {
                        stemp = pszServerID.Substring(index, index2 - index);
                        value[2] = Convert.ToUInt32(stemp);
                        index = index2 + 1;

                        stemp = pszServerID.Substring(index, pszServerID.Length - index);
                        value[3] = Convert.ToUInt32(stemp);
                    }
                }
            }

            // Each part should be 0–255; a larger part carries into the next byte because uint
            // arithmetic here wraps without a check.
            return value[3] * 256u * 256u * 256u + value[2] * 256u * 256u + value[1] * 256u + value[0];
        }



        /// <summary>
        /// Returns the second part of the string, matching GetServerType(int) for the same ID.
        /// </summary>
        public static uint GetServerType(string pszServerID)
        {
            uint[] value = new uint[4];
            int index = pszServerID.IndexOf("-");
            if (index >= 0)//找到第一个"-"
            {
                string stemp = pszServerID.Substring(0, index);
                value[0] = Convert.ToUInt32(stemp);
                //找第二个
                int index2 = pszServerID.IndexOf("-", index + 1);
                if (index2 >= 0)
                {
                    stemp = pszServerID.Substring(index + 1, index2 - index - 1);
                    value[1] = Convert.ToUInt32(stemp);
                    index = index2 + 1;
                    //找第三个
                    index2 = pszServerID.IndexOf("-", index);
                    if (index2 >= 0)
                    {
                        stemp = pszServerID.Substring(index, index2 - index);
                        value[2] = Convert.ToUInt32(stemp);
                        index = index2 + 1;

                        stemp = pszServerID.Substring(index, pszServerID.Length - index);
                        value[3] = Convert.ToUInt32(stemp);
                    }
                }
            }

            return value[1]; //大类别标识
        }

    }
}
