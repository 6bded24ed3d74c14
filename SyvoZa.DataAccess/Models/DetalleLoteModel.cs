/*
 * Model carrying the fields of a DetalleLote record, mostly with the same names and types, but
 * with many measured quantities held as strings and a FechaNuevoRegistro string added. Turning it
 * into a DetalleLote therefore needs each such string parsed to decimal, and the parse culture
 * decides the separator: under the invariant culture "12,5" becomes 125 while "12.5" becomes 12.5.
 * ConversionRegistro, the nullable temperature columns, CieloRasoPorcentajeAbertura and
 * NumeroDocumentoDordalix have no property here.
 */
using System;

namespace SyvoZa.DataAccess.Models
{
    public class DetalleLoteModel
    {
        public int IdDetalleLote { get; set; }
        public int IdLote { get; set; }
        public int Edad { get; set; }
        public string Dia { get; set; }
        public System.DateTime Fecha { get; set; }
        /// <summary>
        /// FechaNuevoRegistro is a string beside the DateTime Fecha; nothing in this class keeps
        /// the two in step.
        /// </summary>
        public string FechaNuevoRegistro { get; set; }
        public int IdGalponero { get; set; }
        public int Secos { get; set; }
        public int Asciticos { get; set; }
        public int Descartes { get; set; }
        public int Eliminados { get; set; }
        public int MortalidadDiaria { get; set; }
        public int MortalidadAcumulada { get; set; }
        public decimal PorcentajeMortalidadDiaria { get; set; }
        public decimal PorcentajeMortalidadAcumulada { get; set; }
        public int SaldoPollos { get; set; }
        public decimal Sacos { get; set; }
        public int GramosDia { get; set; }
        public int AcumuladoGramosDia { get; set; }
        /// <summary>
        /// Ingreso and AcumuladoIngresos are strings here but decimals in DetalleLote;
        /// decimal.Parse throws on a null or empty string, so blank input needs handling before
        /// conversion.
        /// </summary>
        public string Ingreso { get; set; }
        public string AcumuladoIngresos { get; set; }
        public int TipoAlimento { get; set; }
        /// <summary>
        /// ConsumoB1 to ConsumoB4 are strings while their TipoAlimentoB1 to TipoAlimentoB4 partners
        /// stay int, so only the amounts need parsing.
        /// </summary>
        public string ConsumoB1 { get; set; }
        public int TipoAlimentoB1 { get; set; }
        public string ConsumoB2 { get; set; }
        public int TipoAlimentoB2 { get; set; }
        public string ConsumoB3 { get; set; }
        public int TipoAlimentoB3 { get; set; }
        public string ConsumoB4 { get; set; }
        public int TipoAlimentoB4 { get; set; }
        public int CatalogoAlimento { get; set; }
        public int ConsumoAlimentoComercial { get; set; }
        public int TipoAlimentoComercial { get; set; }
        public string ConsumoDiaSacosRegistro { get; set; }
        public string ConsumoAcumulado { get; set; }
        public string Saldo { get; set; }
        public int TomaFisicaSilosSacos { get; set; }
        public int GramosRegistro { get; set; }
        public int ConsumoAcumuladoRealGramos { get; set; }
        public string ConsumoSacosTomaFisica { get; set; }
        public int GramosTomaFisica { get; set; }
        public string ConsumoAcumuladoTomaFisicaGramos { get; set; }
        public decimal PorcentajeConsumoReferencia { get; set; }
        /// <summary>
        /// PesoMachos and PesoHembras are strings, yet DiferenciaMaHe and PesoMixto stay decimal;
        /// this class computes neither from the weights.
        /// </summary>
        public string PesoMachos { get; set; }
        public string PesoHembras { get; set; }
        public decimal DiferenciaMaHe { get; set; }
        public decimal PesoMixto { get; set; }
        public decimal GananciaDia { get; set; }
        /// <summary>
        /// The four DatosBalanza values are strings, while every DatosReferencia value below stays
        /// decimal.
        /// </summary>
        public string DatosBalanzaCV { get; set; }
        public string DatosBalanzaPP { get; set; }
        public string DatosBalanzaP { get; set; }
        public string DatosBalanzaGana { get; set; }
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
        public decimal ConversionTomaFisica { get; set; }
        public decimal ConversionTomaFisicaDiv { get; set; }
        public decimal GananciaDiaria { get; set; }
        public decimal MachosPeso { get; set; }
        public decimal HembrasPeso { get; set; }
        /// <summary>
        /// Temperature, gas, humidity, water and chlorine readings are strings here and decimals in
        /// DetalleLote.
        /// </summary>
        public string Temperatura { get; set; }
        public string TemperaturaMaxima { get; set; }
        public string TemperaturaMinima { get; set; }
        public string CrianzaM2Piso { get; set; }
        public string CrianzaM2Papel { get; set; }
        public int FugasAberturas { get; set; }
        public string ConsumoGas { get; set; }
        public string HumedadRelativa { get; set; }
        public int CalidadCama { get; set; }
        public int CalefacionVentilacion { get; set; }
        public int CriadorasVentiladores { get; set; }
        public int ManejoComederos { get; set; }
        public int CantidadManejoComederos { get; set; }
        public int AlturaComederos { get; set; }
        public int AlturaBebederos { get; set; }
        public string ProgramaLuzHorarios { get; set; }
        public string LecturasAgua { get; set; }
        public string ConsumoAguaLitros { get; set; }
        public string CloroPrimerBebedero { get; set; }
        public string CloroUltimoBebedero { get; set; }
        public int MedicacionesVacunaciones { get; set; }
        public int Fumigaciones { get; set; }
        public string Observaciones { get; set; }
        public decimal CostoReferenteDiario { get; set; }
        public System.DateTime FechaCreacion { get; set; }
        public System.DateTime FechaActualizacion { get; set; }
        public bool Habilitado { get; set; }
        public bool EsBorrado { get; set; }

        /// <summary>
        /// Typed as the Lote entity, so a model can hold a tracked Lote instance, though this class
        /// itself is not one of the QuataNoEntities sets.
        /// </summary>
        public virtual Lote Lote { get; set; }
    }
}
