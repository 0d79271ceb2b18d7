/*
 * Encrypts and decrypts strings with AES in CBC mode, using a key and IV from the caller.
 * Plaintext is handled as ASCII bytes and ciphertext as Base64. Both methods push bytes through a
 * CryptoStream into a MemoryStream and read the result afterwards.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class Crypto {

	public string EncryptString(string plainText, byte[] key, byte[] iv) {

		Aes encryptor = Aes.Create();
		encryptor.Mode = CipherMode.CBC;
		encryptor.Key = key;
		encryptor.IV = iv;
		MemoryStream memoryStream = new MemoryStream();
		ICryptoTransform aesEncryptor = encryptor.CreateEncryptor();
		CryptoStream cryptoStream = new CryptoStream(memoryStream, aesEncryptor, CryptoStreamMode.Write);
		byte[] plainBytes = Encoding.ASCII.GetBytes(plainText);
		cryptoStream.Write(plainBytes, 0, plainBytes.Length);
		// This emits the padded final block; reading the buffer before it would drop it. For
		// example, 5 plaintext bytes become one 16-byte block.
		cryptoStream.FlushFinalBlock();
		byte[] cipherBytes = memoryStream.ToArray();
		memoryStream.Close();
		cryptoStream.Close();
		return Convert.ToBase64String(cipherBytes, 0, cipherBytes.Length);
	}

	public string DecryptString(string cipherText, byte[] key, byte[] iv) {
		Aes encryptor = Aes.Create();
		encryptor.Mode = CipherMode.CBC;
		encryptor.Key = key;
		encryptor.IV = iv;
		MemoryStream memoryStream = new MemoryStream();
		ICryptoTransform aesDecryptor = encryptor.CreateDecryptor();
		CryptoStream cryptoStream = new CryptoStream(memoryStream, aesDecryptor, CryptoStreamMode.Write);
		string plainText = String.Empty;
		try {
			byte[] cipherBytes = Convert.FromBase64String(cipherText);
			cryptoStream.Write(cipherBytes, 0, cipherBytes.Length);
			// This checks and strips the padding, so a wrong key or IV usually throws here. The
			// finally block still closes both streams.
			cryptoStream.FlushFinalBlock();
			byte[] plainBytes = memoryStream.ToArray();
			plainText = Encoding.ASCII.GetString(plainBytes, 0, plainBytes.Length);
		}
		finally {
			memoryStream.Close();
			cryptoStream.Close();
		}
		return plainText;
	}
}
