using System;

namespace ZalviRex.Project.Common
{
    public static class Utility
    {
        /// <summary>
        /// Value of a database parameter: a null value goes to the database as NULL.
        /// </summary>
        public static object HandleNullValues(object value)
        {
            return value ?? DBNull.Value;
        }
    }
}
