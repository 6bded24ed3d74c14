/*
 * Entity for one DatosDordalix row, exposed as QuataNoEntities.DatosDordalix; its fields keep
 * their short column names as they stand, and the class holds no logic.
 */
namespace SyvoZa.DataAccess
{
    using System;
    
    public partial class DatosDordalix
    {
        public int IdDatosDordalix { get; set; }
        public string Codemp { get; set; }
        public string Tiporg { get; set; }
        public string Numdoc { get; set; }
        public string Codart { get; set; }
        public int Numren { get; set; }
        public string Tipdoc { get; set; }
        public string Codalm { get; set; }
        public string Coduni { get; set; }
        /// <summary>
        /// The amounts are non-nullable decimals with no computation between them, so an unset one
        /// reads 0 and every value is stored exactly as the writer gives it.
        /// </summary>
        public decimal Cantot { get; set; }
        public decimal Cosuni { get; set; }
        public decimal Costot { get; set; }
        public decimal Totven { get; set; }
        public string Codcli { get; set; }
        public string Codven { get; set; }
        public string Codusu { get; set; }
        public string Codmon { get; set; }
        public string Codcen { get; set; }
        public string Ordenproduccion { get; set; }
        public int Numite { get; set; }
        public string Nomart { get; set; }
        public decimal Cantid { get; set; }
        public decimal Preuni { get; set; }
        public decimal Totren { get; set; }
        public string Codiva { get; set; }
        public int Valcot { get; set; }
        public decimal Totext { get; set; }
        /// <summary>
        /// EsInsertadoDordalix and EsBorrado default to false on a new instance until assigned.
        /// </summary>
        public bool EsInsertadoDordalix { get; set; }
        /// <summary>
        /// Both dates are non-nullable and hold DateTime.MinValue until assigned.
        /// </summary>
        public System.DateTime FechaCreacion { get; set; }
        public System.DateTime FechaActualizacion { get; set; }
        public bool EsBorrado { get; set; }
    }
}
