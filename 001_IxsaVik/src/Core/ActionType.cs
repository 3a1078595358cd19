/*
 * Holds three string constants, each spelling its own member name. Renaming a member does not
 * change the string it carries.
 */
#region

using System.Runtime.CompilerServices;

#endregion

namespace IxsaVik.Core
{
    /// <summary>
    ///     原生方法删除文件时需要的操作
    /// </summary>
    public static class ActionType
    {
        public const string ClearList = "ClearList";
        public const string SelectPictures = "SelectPictures";
        public const string SelectVoices = "SelectVoices";
    }
}
