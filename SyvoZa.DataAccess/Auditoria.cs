/*
 * Entity exposed as QuataNoEntities.Auditoria. RegistroAnterior, RegistroNuevo and
 * ColumnasModificadas are plain strings, so no format is enforced on them here.
 */
namespace SyvoZa.DataAccess
{
    using System;
    
    public partial class Auditoria
    {
        public int IdAuditoria { get; set; }
        public string Usuario { get; set; }
        public string Transaccion { get; set; }
        /// <summary>
        /// FechaCreacion and EsProcesado are nullable, so a row may lack either; reading .Value
        /// without a HasValue check throws InvalidOperationException.
        /// </summary>
        public Nullable<System.DateTime> FechaCreacion { get; set; }
        public Nullable<bool> EsProcesado { get; set; }
        public string NombreTabla { get; set; }
        public string ClavePrimaria { get; set; }
        public string ValorClavePrimaria { get; set; }
        public string ColumnasModificadas { get; set; }
        public string RegistroAnterior { get; set; }
        public string RegistroNuevo { get; set; }
    }
}
