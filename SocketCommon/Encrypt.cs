/*
 * Turns a string into Base64 of its DES ciphertext and back. The ASCII bytes of sKey serve as both
 * key and IV. Decode returns any input that is not valid Base64 unchanged.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace SocketCommon
{
	public static class Encrypt
	{
		private const string sKey = "CHANGEME";

		public static string Encode(string pToEncrypt)
		{
			// DES takes exactly eight key bytes and eight IV bytes, so sKey has to stay eight
			// ASCII characters.
			byte[] rgbKey = Encoding.ASCII.GetBytes(sKey);
			byte[] rgbIV = Encoding.ASCII.GetBytes(sKey);

			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			int len = des.KeySize;

			MemoryStream ms = new MemoryStream();
			CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
			StreamWriter sw = new StreamWriter(cs);
			sw.Write(pToEncrypt);
			sw.Flush();
			// FlushFinalBlock writes the padded last block; without it the output would be cut
			// short.
			cs.FlushFinalBlock();
			sw.Flush();
			// GetBuffer can be longer than the data written, so only ms.Length bytes are encoded.
			return Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
		}

		public static string Decode(string pToDecrypt)
		{
			byte[] rgbKey = Encoding.ASCII.GetBytes(sKey);
			byte[] rgbIV = Encoding.ASCII.GetBytes(sKey);

			byte[] inputByteArray;

			try
			{
				inputByteArray = Convert.FromBase64String(pToDecrypt);
			}
			catch (Exception)
			{
				return pToDecrypt;
			}

			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			MemoryStream ms = new MemoryStream(inputByteArray);
			CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Read);
			StreamReader sr = new StreamReader(cs);
			return sr.ReadToEnd();
		}
	}
}
