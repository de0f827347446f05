// Stand-in for Boo.Lang.Hash and Boo.Lang.Runtime.RuntimeServices, as the scripts call them.
using System;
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
		public static string op_Addition(object lhs, string rhs) { return lhs + rhs; }

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value))
				return value;
			return Convert.ChangeType(value, toType);
		}
	}
}
