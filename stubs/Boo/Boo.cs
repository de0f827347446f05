// Stand-in for Boo.Lang.Hash, as the scripts call it.
using System.Collections;

namespace Boo.Lang
{
	public class Hash : Hashtable
	{
	}
}
