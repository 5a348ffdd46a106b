/*
 * Reads a local file line by line like its base reader, but treats each line as Base64 ciphertext
 * and returns it decrypted, or null at end of stream.
 */
using UnityEngine;
using System.Security.Cryptography;

public class EncryptedLocalReader : LocalFileReader
{
	private Crypter _crypter;
		
	public EncryptedLocalReader(string i_fileName, string i_key, byte[] i_iv) : base(i_fileName)
	{
		_crypter = new Crypter(i_key, i_iv);
	}

	public override string ReadLine () 
	{	
		if(!m_reader.EndOfStream)
		{
			return _crypter.decrypt(m_reader.ReadLine());
		}
		else
		{
			return null;
		}
	}
}
