/*
 * Opens a text file for reading, first creating an empty one if it is missing, and returns its
 * lines one at a time, with null once the stream ends. The finalizer also closes the reader.
 */
using UnityEngine;
using System.IO;

public class LocalFileReader
{
	private readonly string m_fileName;

	protected readonly StreamReader m_reader;

	public LocalFileReader(string i_fileName) 
	{
		m_fileName = i_fileName;
	
		if (!File.Exists(m_fileName)) 
		{
			File.CreateText(m_fileName).Close();
		}
		
		m_reader = File.OpenText(m_fileName);
	}

    ~LocalFileReader()
    {
        Close();
    }

	public virtual string ReadLine () 
	{	
		if(!m_reader.EndOfStream)
		{
			return m_reader.ReadLine();
		}
		else
		{
			return null;
		}
	}

	public void Close()
	{
		m_reader.Close();
	}
}
