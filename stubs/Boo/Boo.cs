// Stand-in for Boo.Lang.Hash and Boo.Lang.Runtime.RuntimeServices, as the scripts call them.
using System.Collections;

namespace Boo.Lang
{
	public class Hash : Hashtable
	{
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
	}
}
