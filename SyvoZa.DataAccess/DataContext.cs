using System.Data.Entity;
using System.Data.Entity.Validation;

namespace SyvoZa.DataAccess
{
    public class DataContext : DbContext
    {
        /// <summary>
        /// Takes the connection string named "QuataNoConnection" from the config file; that name
        /// must exist or the context cannot open a connection.
        /// </summary>
        public DataContext()
            : base("QuataNoConnection")
        { }
    }
}
