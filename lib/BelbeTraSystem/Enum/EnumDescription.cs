using System;
using System.ComponentModel;
using System.Reflection;

namespace BelbeTraSystem.Enum
{
    /// <summary>
    /// The number that an enum value stands for in the database.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ManagerAttribute : Attribute
    {
        public ManagerAttribute(int iValue)
        {
            this.iValue = iValue;
        }

        public int iValue { get; private set; }
    }

    /// <summary>
    /// Reads the attributes of enum values.
    /// </summary>
    public static class EnumDescription
    {
        private static FieldInfo Field(global::System.Enum value)
        {
            return value.GetType().GetField(value.ToString());
        }

        /// <summary>
        /// The value's Description, or its name where it has none.
        /// </summary>
        public static string GetEnumDescription(global::System.Enum value)
        {
            FieldInfo field = Field(value);
            DescriptionAttribute description = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return description != null ? description.Description : value.ToString();
        }

        /// <summary>
        /// The value's attribute of type T. A value without a ManagerAttribute stands for its own number.
        /// </summary>
        public static T GetAttribute<T>(global::System.Enum value) where T : Attribute
        {
            FieldInfo field = Field(value);
            T attribute = field == null ? null : (T)Attribute.GetCustomAttribute(field, typeof(T));
            if (attribute == null && typeof(T) == typeof(ManagerAttribute))
            {
                attribute = (T)(Attribute)new ManagerAttribute(Convert.ToInt32(value));
            }
            return attribute;
        }
    }
}
