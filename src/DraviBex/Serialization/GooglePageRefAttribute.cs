using System;

namespace DraviBex.Serialization
{
    /// <summary>
    /// Names the sheet page a list is filled from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class GooglePageRefAttribute : Attribute
    {
        public readonly string PageName;

        public GooglePageRefAttribute(string pageName)
        {
            PageName = pageName;
        }
    }
}
