/*
 * Typed enum wrapper whose default is EnumType's zero value, boxed as Enum. A fresh instance
 * therefore starts at that member instead of null.
 */
using Carbon.Core;
using System;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// Helper class for UI data wrapping
    /// </summary>
    public class UIEnum<EnumType> : UIEnum where EnumType : struct, IConvertible, IFormattable, IComparable
    {
        protected override Enum DefaultValue
        {
            get
            {
                return EnumHelper.Get<EnumType>.ToEnum(default(EnumType));
            }
        }
    }
}
