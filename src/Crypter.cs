/*
 * Encrypts and decrypts single strings with Rijndael (AES) in CBC mode with PKCS7 padding. Text
 * becomes UTF-8 bytes, and the ciphertext becomes Base64, so each result fits on one text line.
 * The key arrives as a hex string and the IV as raw bytes, and both are fixed for the object's
 * life, so every call uses the same key and IV.
 */
using System.Security.Cryptography;
using System;
using System.Text;

public class Crypter
{
	private RijndaelManaged _aes = null;
	
	public Crypter(string i_key, byte[] i_iv)
	{
		_aes = new RijndaelManaged();
		_aes.Mode = CipherMode.CBC;
		_aes.Padding = PaddingMode.PKCS7;
	
		_aes.Key = fromHexString(i_key);
		_aes.IV = i_iv;
	}
		
	public string encrypt(string i_value)
	{
		string encryptedValue = string.Empty;
		
		// Null, empty or whitespace-only input yields an empty string rather than ciphertext, and
		// decrypt treats such input the same way.
		if(i_value != null && i_value.Trim() != string.Empty)
		{
			ICryptoTransform cTransform = _aes.CreateEncryptor();
			byte[] dataToEncrypt = System.Text.Encoding.UTF8.GetBytes(i_value);
			byte[] encryptedBytes = cTransform.TransformFinalBlock(dataToEncrypt, 0 , dataToEncrypt.Length);
		
			encryptedValue = Convert.ToBase64String(encryptedBytes);
		}
		
		return encryptedValue;		
	}
		
	public string decrypt(string i_value)
	{
		string decryptedValue = string.Empty;
		
		if(i_value != null && i_value.Trim() != string.Empty)
		{
			ICryptoTransform cTransform = _aes.CreateDecryptor();
			byte[] dataToDecrypt = Convert.FromBase64CharArray(i_value.ToCharArray(), 0, i_value.Length);
			byte[] decryptedBytes = cTransform.TransformFinalBlock(dataToDecrypt, 0, dataToDecrypt.Length);
		
			decryptedValue = System.Text.Encoding.UTF8.GetString(decryptedBytes);
		}
		
		return decryptedValue;
	}
	
	private byte[] fromHexString(string i_hexString)
	{
		if(i_hexString == null || i_hexString.Trim() == string.Empty)
		{
			return new byte[0];
		}
		
		// Two hex digits make one byte, so "0aFF" gives {0x0A, 0xFF}, and 64 hex digits give a
		// 32-byte key.
		byte[] bytes = new byte[i_hexString.Length / 2 ];
		char[] hexChars = i_hexString.ToCharArray();
		for (int i = 0; i <hexChars.Length; i+=2)
		{
			bytes[i / 2] = System.Convert.ToByte(Convert.ToInt32((System.Convert.ToString(hexChars[i]) + hexChars[i + 1]), 16));
		}
		
		return bytes;
	}
}
