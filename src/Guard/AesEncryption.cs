using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;
using UnityEngine;

namespace CYTATOR.Syverio.Guard
{
	/// <summary>
	/// This class allows to simply Encrypt/Decrypt texts.
	/// </summary>
	public class AesEncryption
	{
        /// <summary>
		/// Converts a string to byte array with ACSII summpport
        /// </summary>
        private static byte[] StringToByteArray(String str)
        {
            // Characters outside ASCII become '?', so keys that differ only in such characters
            // produce the same bytes.
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            return encoding.GetBytes(str);
        }

		/// <summary>
		/// Returns a suitable Md5 for the input using ASCII encoding
		/// </summary>
		private static string CalculateMD5Hash(string input, int length)
		{
			byte[] inputBytes = Encoding.ASCII.GetBytes(input);
			byte[] hashBytes = MD5.Create().ComputeHash(inputBytes);
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < hashBytes.Length; i++)
			{
				sb.Append(hashBytes[i].ToString("x2"));
			}
			// An MD5 hex string has 32 characters, and length takes its prefix, so length must be
			// 0 to 32. A length of 32 gives 32 key bytes (256 bits); 16 gives a 16-byte IV.
			return sb.ToString(0,length);
		}

		/// <summary>
		/// Encrypts the provided input with the key and the iv using AES encryption.
		/// </summary>
		/// <param name="input">Text to encrypt.</param>
		/// <param name="key">Key used for encryption.</param>
		/// <param name="iv">Initialization vector used during encryption.</param>
		/// <returns>Returns the encrypted text encoded in base64.</returns>
		/// <exception cref="ArgumentException">Thrown when provided key or iv are null or not correct.</exception>
		public static string Encrypt(string input, string key, string iv)
		{
			if (string.IsNullOrWhiteSpace(key)) throw new ArgumentException("The key parameter must be specified and must be non white spaces", "key");
			if (string.IsNullOrWhiteSpace(iv)) throw new ArgumentException("The iv parameter must be specified and must be non white spaces", "iv");

			AesManaged aes = new AesManaged
			{
				KeySize = 256,
				BlockSize = 128,
				Mode = CipherMode.CBC,
				Padding = PaddingMode.PKCS7
			};

			// Only a key of exactly 32 characters is used as given. Any other length is replaced
			// by 32 hex characters of its MD5, which as ASCII are the 32 bytes AES-256 needs.
			if (key.Length != aes.KeySize / 8)
			{
				key = CalculateMD5Hash(key, aes.KeySize / 8);
			}

			// The IV must likewise be 16 bytes, so other lengths are replaced by the first 16 hex
			// characters of their MD5.
			if (iv.Length != aes.BlockSize / 8)
			{
				iv = CalculateMD5Hash(iv, aes.BlockSize / 8);
			}

			aes.Key = StringToByteArray(key);
			aes.IV = StringToByteArray(iv);
			ICryptoTransform encrypt = aes.CreateEncryptor(aes.Key, aes.IV);
			using (var ms = new MemoryStream())
			{
				using (var cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write))
				{
					// The buffer can be read inside the using blocks because FlushFinalBlock has
					// already written the padded last block.
					byte[] inputStream = Encoding.UTF8.GetBytes(input);
					cs.Write(inputStream, 0, inputStream.Length);
					cs.FlushFinalBlock();
					return Convert.ToBase64String(ms.ToArray());
				}
			}
		}

		/// <summary>
		/// Decrypts the provided input with the key and the iv using AES encryption.
		/// </summary>
		/// <param name="input">Text to decrypt.</param>
		/// <param name="key">Key used for encryption.</param>
		/// <param name="iv">Initialization vector used during encryption.</param>
		/// <returns>Returns the decrypted text.</returns>
		/// <exception cref="ArgumentException">Thrown when provided key or iv are null or not correct.</exception>
		public static string Decrypt(string input, string key, string iv)
		{
			if (string.IsNullOrWhiteSpace(key)) throw new ArgumentException("The key parameter must be specified and must be non white spaces", "key");
			if (string.IsNullOrWhiteSpace(iv)) throw new ArgumentException("The iv parameter must be specified and must be non white spaces", "iv");

			AesManaged aes = new AesManaged
			{
				KeySize = 256,
				BlockSize = 128,
				Mode = CipherMode.CBC,
				Padding = PaddingMode.PKCS7
			};

			if (key.Length != aes.KeySize / 8)
			{
				key = CalculateMD5Hash(key, aes.KeySize / 8);
			}

			if (iv.Length != aes.BlockSize / 8)
			{
				iv = CalculateMD5Hash(iv, aes.BlockSize / 8);
			}

			aes.Key = StringToByteArray(key);
			aes.IV = StringToByteArray(iv);
			// Key and IV must be derived exactly as in Encrypt; otherwise decryption fails on
			// padding or yields different text.
			ICryptoTransform decrypt = aes.CreateDecryptor();
			using (var ms = new MemoryStream())
			{
				using (var cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Write))
				{
					// Input that is not base64 throws FormatException. Whitespace, such as the
					// newline Write appends, is ignored.
					byte[] inputStream = Convert.FromBase64String(input);
					cs.Write(inputStream, 0, inputStream.Length);
					cs.FlushFinalBlock();
					return Encoding.UTF8.GetString(ms.ToArray());
				}
			}
		}
	}
}
