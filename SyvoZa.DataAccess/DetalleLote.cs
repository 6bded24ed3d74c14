/*
 * Entity for one dated record under a Lote, exposed as QuataNoEntities.DetalleLote and reachable
 * from Lote.DetalleLote. It holds mortality counts, feed consumption, weights, reference values,
 * temperatures and house conditions as flat columns, with no logic of its own. Every value,
 * including each daily and accumulated pair, is stored as written; no property derives one from
 * another. Most numeric columns are non-nullable, so an unset value reads as 0 and cannot be told
 * apart from a recorded zero; only a handful are nullable.
 */
namespace SyvoZa.DataAccess
{
    using System;
    
    public partial class DetalleLote
    {
        public int IdDetalleLote { get; set; }
        /// <summary>
        /// IdLote is the key column for the parent lot; the Lote navigation at the end of the class
        /// is its object counterpart.
        /// </summary>
        public int IdLote { get; set; }
        public int Edad { get; set; }
        public string Dia { get; set; }
        public System.DateTime Fecha { get; set; }
        public int IdGalponero { get; set; }
        public int Secos { get; set; }
        public int Asciticos { get; set; }
        public int Descartes { get; set; }
        public int Eliminados { get; set; }
        public int MortalidadDiaria { get; set; }
        /// <summary>
        /// MortalidadAcumulada is not summed from MortalidadDiaria here: for daily values of 2, 0
        /// and 5, the third row needs 7 written explicitly by whatever saves it.
        /// </summary>
        public int MortalidadAcumulada { get; set; }
        /// <summary>
        /// The percentage columns are plain decimals set by the writer; this class does not fix
        /// whether they hold a fraction or a value out of a hundred.
        /// </summary>
        public decimal PorcentajeMortalidadDiaria { get; set; }
        public decimal PorcentajeMortalidadAcumulada { get; set; }
        public int SaldoPollos { get; set; }
        public decimal Sacos { get; set; }
        public int GramosDia { get; set; }
        public int AcumuladoGramosDia { get; set; }
        public decimal Ingreso { get; set; }
        public int TipoAlimento { get; set; }
        public decimal AcumuladoIngresos { get; set; }
        public decimal ConsumoB1 { get; set; }
        public int TipoAlimentoB1 { get; set; }
        public decimal ConsumoB2 { get; set; }
        public int TipoAlimentoB2 { get; set; }
        public decimal ConsumoB3 { get; set; }
        public int TipoAlimentoB3 { get; set; }
        public decimal ConsumoB4 { get; set; }
        public int TipoAlimentoB4 { get; set; }
        public int CatalogoAlimento { get; set; }
        public int ConsumoAlimentoComercial { get; set; }
        public int TipoAlimentoComercial { get; set; }
        public decimal ConsumoDiaSacosRegistro { get; set; }
        public decimal ConsumoAcumulado { get; set; }
        public decimal Saldo { get; set; }
        public int TomaFisicaSilosSacos { get; set; }
        public int GramosRegistro { get; set; }
        public int ConsumoAcumuladoRealGramos { get; set; }
        public decimal ConsumoSacosTomaFisica { get; set; }
        public int GramosTomaFisica { get; set; }
        public decimal ConsumoAcumuladoTomaFisicaGramos { get; set; }
        public decimal PorcentajeConsumoReferencia { get; set; }
        public decimal PesoMachos { get; set; }
        public decimal PesoHembras { get; set; }
        public decimal DiferenciaMaHe { get; set; }
        public decimal PesoMixto { get; set; }
        public decimal GananciaDia { get; set; }
        public decimal DatosBalanzaCV { get; set; }
        public decimal DatosBalanzaPP { get; set; }
        public decimal DatosBalanzaP { get; set; }
        public decimal DatosBalanzaGana { get; set; }
        public decimal DatosReferenciaMixtoPeso { get; set; }
        public decimal DatosReferenciaMixtoConversion { get; set; }
        public decimal DatosReferenciaMixtoGanancia { get; set; }
        public decimal DatosReferenciaMachoPeso { get; set; }
        public decimal DatosReferenciaMachoConversion { get; set; }
        public decimal DatosReferenciaMachoGanancia { get; set; }
        public decimal DatosReferenciaHembraPeso { get; set; }
        public decimal DatosReferenciaHembraConversion { get; set; }
        public decimal DatosReferenciaHembraGanancia { get; set; }
        public decimal MixtoPeso { get; set; }
        /// <summary>
        /// ConversionRegistro is nullable, unlike the neighbouring conversion columns, and
        /// DetalleLoteModel has no matching property, so copying from that model never fills it.
        /// </summary>
        public Nullable<decimal> ConversionRegistro { get; set; }
        public decimal ConversionTomaFisica { get; set; }
        public decimal ConversionTomaFisicaDiv { get; set; }
        public decimal GananciaDiaria { get; set; }
        public decimal MachosPeso { get; set; }
        public decimal HembrasPeso { get; set; }
        public decimal Temperatura { get; set; }
        public decimal TemperaturaMaxima { get; set; }
        public decimal TemperaturaMinima { get; set; }
        /// <summary>
        /// TemperaturaCV, TemperaturaHoboTMax and TempraturaHoboTMin are nullable and, like
        /// CieloRasoPorcentajeAbertura, have no counterpart in DetalleLoteModel.
        /// </summary>
        public Nullable<decimal> TemperaturaCV { get; set; }
        public Nullable<decimal> TemperaturaHoboTMax { get; set; }
        public Nullable<decimal> TempraturaHoboTMin { get; set; }
        public string CrianzaM2Piso { get; set; }
        public string CrianzaM2Papel { get; set; }
        public int FugasAberturas { get; set; }
        public decimal ConsumoGas { get; set; }
        public decimal HumedadRelativa { get; set; }
        public int CalidadCama { get; set; }
        public int CalefacionVentilacion { get; set; }
        public int CriadorasVentiladores { get; set; }
        public Nullable<decimal> CieloRasoPorcentajeAbertura { get; set; }
        public int ManejoComederos { get; set; }
        public int CantidadManejoComederos { get; set; }
        public int AlturaComederos { get; set; }
        public int AlturaBebederos { get; set; }
        public string ProgramaLuzHorarios { get; set; }
        public decimal LecturasAgua { get; set; }
        public decimal ConsumoAguaLitros { get; set; }
        public decimal CloroPrimerBebedero { get; set; }
        public decimal CloroUltimoBebedero { get; set; }
        public int MedicacionesVacunaciones { get; set; }
        public int Fumigaciones { get; set; }
        public string Observaciones { get; set; }
        public decimal CostoReferenteDiario { get; set; }
        /// <summary>
        /// NumeroDocumentoDordalix is also absent from DetalleLoteModel; a string named
        /// DocumentoDordalix sits in RegistroDiarioDordalixModel instead.
        /// </summary>
        public string NumeroDocumentoDordalix { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so an instance whose dates were never assigned holds
        /// DateTime.MinValue.
        /// </summary>
        public System.DateTime FechaCreacion { get; set; }
        public System.DateTime FechaActualizacion { get; set; }
        /// <summary>
        /// Habilitado and EsBorrado are independent flags that default to false on a new instance.
        /// </summary>
        public bool Habilitado { get; set; }
        public bool EsBorrado { get; set; }
    
        /// <summary>
        /// Virtual so Entity Framework can substitute a lazy-loading proxy when proxies are
        /// enabled; otherwise it stays null until loaded or assigned.
        /// </summary>
        public virtual Lote Lote { get; set; }
    }
}
