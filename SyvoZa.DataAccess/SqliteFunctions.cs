using System;
using System.Data.SQLite;

namespace SyvoZa.DataAccess
{
    /// <summary>
    /// SQL functions that the model's queries send to SQLite and that SQLite lacks.
    /// DbFunctions.TruncateTime reaches the database as TruncateTime(column).
    /// </summary>
    public static class SqliteFunctions
    {
        public static void Registrar()
        {
            SQLiteFunction.RegisterFunction(typeof(TruncateTime));
        }

        /// <summary>
        /// Date part of a stored date, in the text form in which the provider stores and binds dates.
        /// </summary>
        [SQLiteFunction(Name = "TruncateTime", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class TruncateTime : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] == null || args[0] is DBNull)
                {
                    return null;
                }
                DateTime fecha = SQLiteConvert.ToDateTime(Convert.ToString(args[0]), SQLiteDateFormats.ISO8601, DateTimeKind.Unspecified, null);
                return SQLiteConvert.ToString(fecha.Date, SQLiteDateFormats.ISO8601, DateTimeKind.Unspecified, null);
            }
        }
    }
}
