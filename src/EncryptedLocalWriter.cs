/*
 * Writes each line to a local file as Base64 ciphertext, which EncryptedLocalReader built with the
 * same key and IV reads back.
 */
using UnityEngine;
using System.Security.Cryptography;

public class EncryptedLocalWriter : LocalFileWriter
{
	private Crypter _crypter;
		
	public EncryptedLocalWriter(string i_fileName, string i_key, byte[] i_iv) : base(i_fileName)
	{
		_crypter = new Crypter(i_key, i_iv);
	}
	
	public override void WriteLine(string i_line)
	{
		m_writer.WriteLine(_crypter.encrypt(i_line));
	}	
}
