// stand-in for Boo.Lang.Runtime.RuntimeServices: the "+" that UnityScript code converted to C# calls
namespace Boo.Lang.Runtime
{
	public class RuntimeServices
	{
		// 字符串相加即拼接 (返回 string, 转换后的代码直接赋给 string)
		public static string op_Addition (object lhs, object rhs)
		{
			return string.Concat(lhs, rhs);
		}
	}
}
