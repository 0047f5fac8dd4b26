using System;
using BelbeTraSystem.Data;
namespace BelbeTra.BLL.DAO
{
    ///<summary>
    ///处理类
    ///</summary>
    public partial class Utility
    {
        public Utility()
        { }
        /// <summary>
        /// 转义用户给值中的单引号
        /// </summary>
        /// <param name="InputedString">如Ram'ram 转换成：Ram''ram</param>
        public string ReplaceInputedString(string InputedString)
        {
            // Doubling each single quote makes the value usable inside a quoted SQL literal; a
            // null input throws.
            return InputedString.Replace("'", "''");
        }
    }
}
