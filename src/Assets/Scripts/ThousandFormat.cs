/*
 * Formats an integer with comma thousands separators by taking three-digit groups from the right
 * and prepending each one to a shared static string.
 */
using UnityEngine;

[System.Serializable]
public class ThousandFormat : MonoBehaviour
{
	[System.NonSerialized]
	private static string str;

	public ThousandFormat()
	{
	}

	public virtual void Start()
	{
		str = string.Empty;
	}

	public static string GetFormatNum( int num )
	{
		str = string.Empty;
		if ( num == 0 )
		{
			str += 0;
			return str;
		}

		while ( num != 0 )
		{
			int n = num % 1000;
			num /= 1000;
			if ( num != 0 ) 
			{
				// Inner groups are padded to three digits: 1005 gives n=5 with 1 left, which
				// inserts ",005", and then n=1, which gives "1,005".
				if ( n < 10 )
					str = str.Insert( 0, ",00" + n );
				else if ( n < 100 )
					str = str.Insert( 0, ",0" + n ); 
				else
					str = str.Insert( 0, "," + n ); 
			} 
			else
			{
				str = str.Insert( 0, string.Empty + n ); 
			}
		}
		
		return str;
	}
}
