/*
 * Turns strings into Base64 DES ciphertext and back, using two pairs of methods. Encode and Decode
 * use the provider's default CBC mode with PKCS7 padding, while EncodeEx and DecodeEx use ECB with
 * zero padding. Init must run once before Encode, EncodeEx or DecodeEx, because they read the key
 * and IV arrays it fills; Decode builds its own copies and works without it. Every method returns
 * its input unchanged when a step fails, so callers cannot tell a failure from a value that needed
 * no conversion.
 */
using System;
using System.Security.Cryptography;
using ValreRen.Log;

namespace PlatformCommon
{

    public class EncryptInstance
    {
        private static EncryptInstance _Instance;

        /// <summary>
        /// The instance is created on the first read of Instance, and later reads return that same
        /// object.
        /// </summary>
        public static EncryptInstance Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new EncryptInstance();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// DES requires an 8-byte key and IV, so the ASCII bytes of sKey must be exactly 8 long;
        /// otherwise creating the encryptor throws and the encode methods return their input.
        /// </summary>
        public bool Init() {
            mbyKey = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
            mbyIV = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
            return true;
        }

        private const string sKey = "CHANGEME";

        private byte[] mbyKey;
        private byte[] mbyIV;


        public string Encode(string pToEncrypt)
        {
            DESCryptoServiceProvider objDESCrypto = new DESCryptoServiceProvider();
            try
            {
                System.IO.MemoryStream objMemoryStream = new System.IO.MemoryStream();
                CryptoStream objCryptoStream = new CryptoStream(objMemoryStream, objDESCrypto.CreateEncryptor(mbyKey, mbyIV), CryptoStreamMode.Write);
                // A StreamWriter over a Stream writes UTF-8 without a byte order mark, which the
                // StreamReader in Decode reads back.
                System.IO.StreamWriter objStreamWriter = new System.IO.StreamWriter(objCryptoStream);
                objStreamWriter.Write(pToEncrypt);
                // The writer flush must come first so its buffered characters reach the
                // CryptoStream before FlushFinalBlock pads and emits the last block; reversing the
                // two loses trailing text.
                objStreamWriter.Flush();
                // PKCS7 always adds padding: a 5-byte input becomes 8 bytes, and an 8-byte input
                // becomes 16.
                objCryptoStream.FlushFinalBlock();
                objStreamWriter.Flush();
                // GetBuffer returns the whole internal array, which can be longer than the data,
                // so Length bounds the bytes that are encoded.
                return Convert.ToBase64String(objMemoryStream.GetBuffer(), 0, (int)objMemoryStream.Length);
            }
            catch (Exception ex)
            {
                LogThread.Instance.FatalFormat(ex.ToString());
            }

            return pToEncrypt;
        }

        public string Decode(string pToDecrypt)
        {
            byte[] key = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
            byte[] iv = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
            byte[] inputByteArray;
            try
            {
                // Input that is not Base64 is treated as never encrypted and returned as is.
                inputByteArray = Convert.FromBase64String(pToDecrypt);
            }
            catch (System.Exception e) {
                return pToDecrypt;
            }
           

            try
            {
                DESCryptoServiceProvider objDESCrypto =
                    new DESCryptoServiceProvider();
                System.IO.MemoryStream objMemoryStream = new System.IO.MemoryStream(inputByteArray);
                CryptoStream objCryptoStream = new CryptoStream(objMemoryStream, objDESCrypto.CreateDecryptor(key, iv), CryptoStreamMode.Read);
                System.IO.StreamReader objStreamReader = new System.IO.StreamReader(objCryptoStream);

                return objStreamReader.ReadToEnd();

            }
            catch (System.Exception e) {
            }

            // Reached when decryption or text decoding fails, for example with mismatched padding;
            // the input is returned unchanged.
            return pToDecrypt;
        }


        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="pToEncrypt"></param>
        /// <returns></returns>
        public string EncodeEx(string pToEncrypt)
        {
            DESCryptoServiceProvider objDESCrypto = new DESCryptoServiceProvider();
            // ECB encrypts each 8-byte block on its own and ignores the IV passed to
            // CreateEncryptor.
            objDESCrypto.Mode = CipherMode.ECB;
            // Zero padding fills the last block with zero bytes: "hello" (5 bytes) gets 3 zeros,
            // making one block and 12 Base64 characters.
            objDESCrypto.Padding = PaddingMode.Zeros;
            try
            {
                System.IO.MemoryStream objMemoryStream = new System.IO.MemoryStream();
                CryptoStream objCryptoStream = new CryptoStream(objMemoryStream, objDESCrypto.CreateEncryptor(mbyKey, mbyIV), CryptoStreamMode.Write);
                System.IO.StreamWriter objStreamWriter = new System.IO.StreamWriter(objCryptoStream);
                objStreamWriter.Write(pToEncrypt);
                objStreamWriter.Flush();
                objCryptoStream.FlushFinalBlock();
                objStreamWriter.Flush();
                return Convert.ToBase64String(objMemoryStream.GetBuffer(), 0, (int)objMemoryStream.Length);
            }
            catch (Exception ex)
            {
                LogThread.Instance.FatalFormat(ex.ToString());
            }

            return pToEncrypt;
        }

        public string DecodeEx(string pToDecrypt)
        {
            byte[] inputByteArray;
            try
            {
                inputByteArray = Convert.FromBase64String(pToDecrypt);
            }
            catch (System.Exception e)
            {
                LogThread.Instance.FatalFormat(e.ToString());
                return pToDecrypt;
            }

            try
            {
                DESCryptoServiceProvider objDESCrypto =
                    new DESCryptoServiceProvider();
                objDESCrypto.Mode = CipherMode.ECB;
                objDESCrypto.Padding = PaddingMode.Zeros;
                System.IO.MemoryStream objMemoryStream = new System.IO.MemoryStream(inputByteArray);
                CryptoStream objCryptoStream = new CryptoStream(objMemoryStream, objDESCrypto.CreateDecryptor(mbyKey, mbyIV), CryptoStreamMode.Read);
                // The TrimEnd below also removes any '\0' characters that really ended the
                // original text, because they cannot be told apart from padding.
                System.IO.StreamReader objStreamReader = new System.IO.StreamReader(objCryptoStream);

                // 去掉 PaddingMode.Zeros 补上的 0
                return objStreamReader.ReadToEnd().TrimEnd('\0');

            }
            catch (System.Exception e)
            {
                LogThread.Instance.FatalFormat(e.ToString());
            }

            return pToDecrypt;
        }
    }
}
