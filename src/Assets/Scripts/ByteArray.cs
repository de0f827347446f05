/*
 * Collects bytes written one at a time into an in-memory stream and copies them out as one array;
 * BitString pairs a length with a value.
 */
using UnityEngine;

public class ByteArray
{
	private System.IO.MemoryStream stream;
	private System.IO.BinaryWriter writer;
 
	public ByteArray ()
	{
		stream = new System.IO.MemoryStream ();
		writer = new System.IO.BinaryWriter (stream);	
	}

	public virtual void  writeByte (byte value)
	{
		
		writer.Write (value);
	}

	public virtual byte[] GetAllBytes ()
	{
		var result = new byte[(int)stream.Length];		
		// Writes leave the position at the end, so rewinding first lets the read copy every byte;
		// afterwards it sits at the end again and later writes append.
		stream.Position = 0;		
		stream.Read (result, 0, result.Length);			
		return result;
	}
}


public class BitString
{
	public int len;
	public int val;
}
