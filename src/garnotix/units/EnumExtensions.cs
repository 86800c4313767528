using System;
using System.ComponentModel;

namespace garnotix.units
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The value's [Description] text, else its name, else (a value with no name) its number.
        /// </summary>
        public static string GetEnumDescription(this Enum e)
        {
            Type type = e.GetType();
            string name = Enum.GetName(type, e);
            if (name == null)
            {
                return e.ToString("D");
            }
            DescriptionAttribute d = (DescriptionAttribute)Attribute.GetCustomAttribute(type.GetField(name), typeof(DescriptionAttribute));
            return d != null ? d.Description : name;
        }
    }
}
