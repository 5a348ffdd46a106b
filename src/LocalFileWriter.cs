/*
 * Creates the text file, or overwrites an existing one, and writes lines to it. AutoFlush is on,
 * so each line is flushed to the file stream as WriteLine returns.
 */
using UnityEngine;
using System.IO;
using System.Security.Cryptography;

public class LocalFileWriter
{
	private readonly string m_fileName;

	protected readonly StreamWriter m_writer;

	public LocalFileWriter(string i_fileName) 
	{
		m_fileName = i_fileName;
		
		m_writer = File.CreateText(m_fileName);
		
		m_writer.AutoFlush = true;
	}

    ~LocalFileWriter()
    {
        Close();
    }

	public virtual void WriteLine (string i_line) 
	{	
		m_writer.WriteLine(i_line);
	}
	
	public void Close()
	{
		m_writer.Close();
	}
}
