using System;
using System.Reflection;

namespace PrileTro.Helpers
{
    /// <summary>
    /// A string carried by an enum member, read with StringEnum.GetStringValue.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StringValueAttribute : Attribute
    {
        public string Value { get; private set; }

        public StringValueAttribute(string value)
        {
            Value = value;
        }
    }

    public static class StringEnum
    {
        /// <summary>
        /// The StringValue of the member, or null when it has none.
        /// </summary>
        public static string GetStringValue(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            StringValueAttribute attr = field == null ? null : (StringValueAttribute)Attribute.GetCustomAttribute(field, typeof(StringValueAttribute));
            return attr == null ? null : attr.Value;
        }
    }
}
