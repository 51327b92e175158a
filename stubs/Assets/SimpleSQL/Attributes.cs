// Stand-in for the SimpleSQL asset's column attributes; SimpleSQLManager matches rows by PrimaryKey.
using System;

namespace SimpleSQL
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class NotNullAttribute : Attribute
    {
    }

    /// <summary>
    /// The column default (int, string, bool or float); the shipped scripts declare it in the schema.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DefaultAttribute : Attribute
    {
        public DefaultAttribute(object value)
        {
        }
    }
}
