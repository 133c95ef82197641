// stand-in for the namespaces the scripts import but never use (uLua LuaInterface, ootii Debug, DataTable, S_ET)
// 没有类型的命名空间不会写进程序集, 别的程序集 using 它会报错, 所以各放一个 internal 的占位类
namespace LuaInterface { internal class Placeholder { } }
namespace com.ootii.Utilities.Debug { internal class Placeholder { } }
namespace DataTable { internal class Placeholder { } }
namespace S_ET { internal class Placeholder { } }
