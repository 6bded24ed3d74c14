/*
 * Builds a one-sheet Excel workbook in memory from a page of daily lot records and returns it as a
 * stream. GenerarReporteRegistroDiario creates the package parts in order: workbook, stylesheet,
 * worksheet, then the sheet entry that links the worksheet to the workbook. It writes one bold
 * header row and then one row per DetalleLote. For each row it looks up the lot, its shed and
 * catalog names through LoteLogic, GalponLogic and CatalogoLogic. AppendTextCell and
 * AppendNumberCell build each cell, and their style index points into the cell format list that
 * StyleSheet builds, so both must keep the same order.
 */
using System;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using SyvoZa.DataAccess.Models;
using SyvoZa.DataAccess;

namespace SyvoZa.BusinessLogic.Logic
{
    /// <summary>
    /// Has no fields; each call builds a fresh document, and the helpers only add cells to the row
    /// they are given.
    /// </summary>
    public class ExcelLogic
    {
        #region Public

        /// <summary>
        /// Writes a fixed 83-column layout, A through CE. The header row and the data loop must use
        /// the same letters in the same order. Only dataSource.Collection is read; with an empty
        /// collection the sheet holds just the header row. The rutaLogo argument is not used here.
        /// </summary>
        public MemoryStream GenerarReporteRegistroDiario(PaginacionModel<DetalleLote> dataSource, string rutaLogo)
        {
            // The stream is created outside the using block, so it is still available to return
            // after the document is disposed. The caller owns it and must dispose it.
            MemoryStream memoryStream = new MemoryStream();
            // SpreadsheetDocument.Create writes the package into memoryStream, and disposing the
            // document at the end of the block flushes any parts still pending.
            using (SpreadsheetDocument doc = SpreadsheetDocument.Create(memoryStream, SpreadsheetDocumentType.Workbook))
            {
                // The workbook part is the package root. The styles, the worksheet and the sheet
                // list all hang from it, so it must exist before any of them.
                WorkbookPart workbookpart = doc.AddWorkbookPart();
                Workbook workbook = new Workbook();
                workbookpart.Workbook = workbook;

                // Add a WorkbookStylesPart.
                WorkbookStylesPart styleWorkBookPart = workbookpart.AddNewPart<WorkbookStylesPart>("rIdStyles");
                // Every StyleIndex passed to the cell helpers (2 for headers, 8 for data) is a
                // position in the cell format list built here. Reordering that list changes how
                // every cell looks.
                Stylesheet styleWorkbookStylesheet = StyleSheet();
                styleWorkBookPart.Stylesheet = styleWorkbookStylesheet;
                // Saving the stylesheet now writes it into its part before the sheet content that
                // refers to its indices.
                styleWorkBookPart.Stylesheet.Save();


                // The worksheet part is created before its content exists. Its relationship id is
                // fetched later, when the Sheet entry is built.
                WorksheetPart worksheetPart = workbookpart.AddNewPart<WorksheetPart>();
                Worksheet worksheet = new Worksheet();
                SheetData sheetData = new SheetData();
                // This Sheets collection is appended to the workbook only after the worksheet is
                // saved, so the workbook never lists a sheet whose part is empty.
                Sheets sheets = new Sheets();


                #region Header

                // The row number is used twice, as RowIndex and as the digit part of each cell
                // reference such as "A1". Both must stay equal or the cells land in the wrong row.
                Int32 row = 1;

                // Row 1 holds the column titles.
                Row dataRow = new Row
                {
                    RowIndex = (UInt32)row
                };

                // Style 2 is the third cell format: bold Calibri 11, thin borders on all sides and
                // wrapped text, so long titles break across lines inside the cell.
                AppendTextCell("A" + row, "Galpón", dataRow, 2);
                AppendTextCell("B" + row, "Lote", dataRow, 2);
                AppendTextCell("C" + row, "Orden Producción", dataRow, 2);
                AppendTextCell("D" + row, "Fecha", dataRow, 2);
                AppendTextCell("E" + row, "Edad", dataRow, 2);
                AppendTextCell("F" + row, "Día", dataRow, 2);
                AppendTextCell("G" + row, "Secos", dataRow, 2);
                AppendTextCell("H" + row, "Ascíticos", dataRow, 2);
                AppendTextCell("I" + row, "Descartes", dataRow, 2);
                AppendTextCell("J" + row, "Eliminados", dataRow, 2);
                AppendTextCell("K" + row, "Mortalidad Diaria", dataRow, 2);
                AppendTextCell("L" + row, "Mortalidad Acumulada", dataRow, 2);
                AppendTextCell("M" + row, "Porcentaje Mortalidad Diaria", dataRow, 2);
                AppendTextCell("N" + row, "Porcentaje Mortalidad Acumulada", dataRow, 2);
                AppendTextCell("O" + row, "Saldo Pollos", dataRow, 2);
                AppendTextCell("P" + row, "Sacos", dataRow, 2);
                AppendTextCell("Q" + row, "Gramos Día", dataRow, 2);
                AppendTextCell("R" + row, "Acumulado Gramos Día", dataRow, 2);
                AppendTextCell("S" + row, "Ingreso", dataRow, 2);
                AppendTextCell("T" + row, "Acumulado Ingresos", dataRow, 2);
                AppendTextCell("U" + row, "Tipo Alimento", dataRow, 2);
                AppendTextCell("V" + row, "Consumo B1", dataRow, 2);
                AppendTextCell("W" + row, "Consumo B2", dataRow, 2);
                AppendTextCell("X" + row, "Consumo B3", dataRow, 2);
                AppendTextCell("Y" + row, "Consumo B4", dataRow, 2);
                AppendTextCell("Z" + row, "Catalogo Alimento", dataRow, 2);
                AppendTextCell("AA" + row, "Consumo Alimento Comercial", dataRow, 2);
                AppendTextCell("AB" + row, "Consumo Dia Sacos Registro", dataRow, 2);
                AppendTextCell("AC" + row, "Consumo Acumulado", dataRow, 2);
                AppendTextCell("AD" + row, "Saldo", dataRow, 2);
                AppendTextCell("AE" + row, "Toma Física Silos Sacos", dataRow, 2);
                AppendTextCell("AF" + row, "Gramos Registro", dataRow, 2);
                AppendTextCell("AG" + row, "Consumo Acumulado Real Gramos", dataRow, 2);
                AppendTextCell("AH" + row, "Consumo Sacos Toma Física", dataRow, 2);
                AppendTextCell("AI" + row, "Gramos Toma Física", dataRow, 2);
                AppendTextCell("AJ" + row, "Consumo Acumulado Toma Física Gramos", dataRow, 2);
                AppendTextCell("AK" + row, "Porcentaje Consumo Referencia", dataRow, 2);
                AppendTextCell("AL" + row, "Peso Machos", dataRow, 2);
                AppendTextCell("AM" + row, "Peso Hembras", dataRow, 2);
                AppendTextCell("AN" + row, "Diferencia MaHe", dataRow, 2);
                AppendTextCell("AO" + row, "Peso Mixto", dataRow, 2);
                AppendTextCell("AP" + row, "Ganancia Día", dataRow, 2);
                AppendTextCell("AQ" + row, "Datos Balanza CV", dataRow, 2);
                AppendTextCell("AR" + row, "Datos Balanza PP", dataRow, 2);
                AppendTextCell("AS" + row, "Datos Balanza P", dataRow, 2);
                AppendTextCell("AT" + row, "Datos Balanza Gana", dataRow, 2);
                AppendTextCell("AU" + row, "Datos Referencia Mixto Peso", dataRow, 2);
                AppendTextCell("AV" + row, "Datos Referencia Mixto Conversión", dataRow, 2);
                AppendTextCell("AW" + row, "Datos Referencia Mixto Ganancia", dataRow, 2);
                AppendTextCell("AX" + row, "Datos Referencia Macho Peso", dataRow, 2);
                AppendTextCell("AY" + row, "Datos Referencia Macho Conversión", dataRow, 2);
                AppendTextCell("AZ" + row, "Datos Referencia Macho Ganancia", dataRow, 2);
                AppendTextCell("BA" + row, "Datos Referencia Hembra Peso", dataRow, 2);
                AppendTextCell("BB" + row, "Datos Referencia Hembra Conversión", dataRow, 2);
                AppendTextCell("BC" + row, "Datos Referencia Hembra Ganancia", dataRow, 2);
                AppendTextCell("BD" + row, "Mixto Peso", dataRow, 2);
                AppendTextCell("BE" + row, "Conversion Toma Física", dataRow, 2);
                AppendTextCell("BF" + row, "Conversion Toma FísicaDiv", dataRow, 2);
                AppendTextCell("BG" + row, "Ganancia Diaria", dataRow, 2);
                AppendTextCell("BH" + row, "Machos Peso", dataRow, 2);
                AppendTextCell("BI" + row, "Hembras Peso", dataRow, 2);
                AppendTextCell("BJ" + row, "Temperatura", dataRow, 2);
                AppendTextCell("BK" + row, "Temperatura Máxima", dataRow, 2);
                AppendTextCell("BL" + row, "Temperatura Mínima", dataRow, 2);
                AppendTextCell("BM" + row, "Fugas Aberturas", dataRow, 2);
                AppendTextCell("BN" + row, "Consumo Gas", dataRow, 2);
                AppendTextCell("BO" + row, "Humedad Relativa", dataRow, 2);
                AppendTextCell("BP" + row, "Calidad Cama", dataRow, 2);
                AppendTextCell("BQ" + row, "Calefación Ventilacion", dataRow, 2);
                AppendTextCell("BR" + row, "Criadoras Ventiladores", dataRow, 2);
                AppendTextCell("BS" + row, "Manejo Comederos", dataRow, 2);
                AppendTextCell("BT" + row, "Cantidad Manejo Comederos", dataRow, 2);
                AppendTextCell("BU" + row, "Altura Comederos", dataRow, 2);
                AppendTextCell("BV" + row, "Altura Bebederos", dataRow, 2);
                AppendTextCell("BW" + row, "Programa Luz Horarios", dataRow, 2);
                AppendTextCell("BX" + row, "Lecturas Agua", dataRow, 2);
                AppendTextCell("BY" + row, "Consumo Agua Litros", dataRow, 2);
                AppendTextCell("BZ" + row, "Cloro Primer Bebedero", dataRow, 2);
                AppendTextCell("CA" + row, "Cloro Ultimo Bebedero", dataRow, 2);
                AppendTextCell("CB" + row, "Medicaciones Vacunaciones", dataRow, 2);
                AppendTextCell("CC" + row, "Fumigaciones", dataRow, 2);
                AppendTextCell("CD" + row, "Observaciones", dataRow, 2);
                AppendTextCell("CE" + row, "Costo Referente Diario", dataRow, 2);

                // The header row is complete only after all 83 cells are added. Cells in a row
                // must go in ascending column order, which the A to CE sequence keeps.
                sheetData.Append(dataRow);

                #endregion

                // Data starts at row 2, right below the header.
                row = row + 1;

                // Each record becomes one row. For example, the third record gets row 4, with
                // cells "A4" through "CE4".
                foreach (DetalleLote ele in dataSource.Collection)
                {
                    dataRow = new Row
                    {
                        RowIndex = (UInt32)row
                    };

                    // Each record triggers its own lot lookup and shed lookup, and then catalog
                    // lookups for several columns. Records that share an id are looked up again
                    // each time.
                    Lote lote = LoteLogic.ObtenerLoteDadoIdLote(ele.IdLote);
                    string codigoLote = lote.Codigo;
                    // The shed name comes from the lot's IdGalpon, so column A always shows the
                    // shed of the record's lot.
                    string nombreGalpon = GalponLogic.ObtenerGalponDadoIdGalpon(lote.IdGalpon).Nombre;
                    string op = lote.OrdenProduccion;

                    // Style 8 is the ninth cell format: normal Calibri, thin borders, wrapped text
                    // and built-in number format 2, which displays numbers with two decimals. Text
                    // cells that share this style are not affected by the number format.
                    AppendTextCell("A" + row.ToString(), nombreGalpon, dataRow, 8);
                    AppendTextCell("B" + row.ToString(), codigoLote, dataRow, 8);
                    AppendTextCell("C" + row.ToString(), op, dataRow, 8);                    
                    // Fecha is written as the text that ToString gives under the current culture,
                    // with commas turned into dots. It is a string cell, so Excel does not treat
                    // it as a date.
                    AppendTextCell("D" + row.ToString(), ele.Fecha.ToString().Replace(',', '.'), dataRow, 8);
                    // Numeric values are turned into text with the current culture, and Replace
                    // swaps a decimal comma for a dot. The stored number text then uses a dot as
                    // its separator, as a number cell needs. For example, 12,5 becomes "12.5".
                    // Default ToString adds no group separators, so the comma can only be the
                    // decimal mark.
                    AppendNumberCell("E" + row.ToString(), ele.Edad.ToString().Replace(',', '.'), dataRow, 8);
                    // Dia is already a string. It gets the same comma-to-dot replacement but is
                    // written as text.
                    AppendTextCell("F" + row.ToString(), ele.Dia.Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("G" + row.ToString(), ele.Secos.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("H" + row.ToString(), ele.Asciticos.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("I" + row.ToString(), ele.Descartes.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("J" + row.ToString(), ele.Eliminados.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("K" + row.ToString(), ele.MortalidadDiaria.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("L" + row.ToString(), ele.MortalidadAcumulada.ToString().Replace(',', '.'), dataRow, 8);
                    // The ratio is scaled to a percentage before writing. For example, 0.0325
                    // becomes 3.25, which style 8 shows as "3.25". The same times-100 scaling is
                    // used for columns N, AK, AN, BD, BF, BG, BH and BI.
                    AppendNumberCell("M" + row.ToString(), (ele.PorcentajeMortalidadDiaria * 100).ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("N" + row.ToString(), (ele.PorcentajeMortalidadAcumulada * 100).ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("O" + row.ToString(), ele.SaldoPollos.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("P" + row.ToString(), ele.Sacos.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("Q" + row.ToString(), ele.GramosDia.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("R" + row.ToString(), ele.AcumuladoGramosDia.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("S" + row.ToString(), ele.Ingreso.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("T" + row.ToString(), ele.AcumuladoIngresos.ToString().Replace(',', '.'), dataRow, 8);
                    // A catalog id above zero is looked up and replaced by the catalog entry's
                    // name. Zero or a negative id writes the placeholder " ---- " and skips the
                    // lookup. Columns BM, BP, BQ, BS, BU, BV and CB follow the same rule.
                    AppendTextCell("U" + row.ToString(), (ele.TipoAlimento > 0) ? CatalogoLogic.ObtenerCatalogoDadoIdCatalogo(ele.TipoAlimento).Nombre : " ---- ", dataRow, 8);
                    AppendNumberCell("V" + row.ToString(), ele.ConsumoB1.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("W" + row.ToString(), ele.ConsumoB2.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("X" + row.ToString(), ele.ConsumoB3.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("Y" + row.ToString(), ele.ConsumoB4.ToString().Replace(',', '.'), dataRow, 8);
                    // Unlike the other catalog columns, CatalogoAlimento is looked up without the
                    // greater-than-zero check, so every record triggers this lookup.
                    AppendTextCell("Z" + row.ToString(), CatalogoLogic.ObtenerCatalogoDadoIdCatalogo(ele.CatalogoAlimento).Nombre , dataRow, 8);
                    AppendNumberCell("AA" + row.ToString(), ele.ConsumoAlimentoComercial.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AB" + row.ToString(), ele.ConsumoDiaSacosRegistro.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AC" + row.ToString(), ele.ConsumoAcumulado.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AD" + row.ToString(), ele.Saldo.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AE" + row.ToString(), ele.TomaFisicaSilosSacos.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AF" + row.ToString(), ele.GramosRegistro.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AG" + row.ToString(), ele.ConsumoAcumuladoRealGramos.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AH" + row.ToString(), ele.ConsumoSacosTomaFisica.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AI" + row.ToString(), ele.GramosTomaFisica.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AJ" + row.ToString(), ele.ConsumoAcumuladoTomaFisicaGramos.ToString().Replace(',', '.'), dataRow, 8);
                    // PorcentajeConsumoReferencia is scaled by 100 like the mortality ratios, so a
                    // stored 1.05 appears as 105.00.
                    AppendNumberCell("AK" + row.ToString(), (ele.PorcentajeConsumoReferencia * 100).ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AL" + row.ToString(), ele.PesoMachos.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AM" + row.ToString(), ele.PesoHembras.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AN" + row.ToString(), (ele.DiferenciaMaHe * 100).ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AO" + row.ToString(), ele.PesoMixto.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AP" + row.ToString(), ele.GananciaDia.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AQ" + row.ToString(), ele.DatosBalanzaCV.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AR" + row.ToString(), ele.DatosBalanzaPP.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AS" + row.ToString(), ele.DatosBalanzaP.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AT" + row.ToString(), ele.DatosBalanzaGana.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AU" + row.ToString(), ele.DatosReferenciaMixtoPeso.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AV" + row.ToString(), ele.DatosReferenciaMixtoConversion.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AW" + row.ToString(), ele.DatosReferenciaMixtoGanancia.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AX" + row.ToString(), ele.DatosReferenciaMachoPeso.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AY" + row.ToString(), ele.DatosReferenciaMachoConversion.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("AZ" + row.ToString(), ele.DatosReferenciaMachoGanancia.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("BA" + row.ToString(), ele.DatosReferenciaHembraPeso.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("BB" + row.ToString(), ele.DatosReferenciaHembraConversion.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("BC" + row.ToString(), ele.DatosReferenciaHembraGanancia.ToString().Replace(',', '.'), dataRow, 8);
                    // MixtoPeso and the columns through BI that are multiplied by 100 are
                    // percentage-style ratios. Their values are shown scaled, not as stored.
                    AppendNumberCell("BD" + row.ToString(), (ele.MixtoPeso * 100).ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("BE" + row.ToString(), ele.ConversionTomaFisica.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("BF" + row.ToString(), (ele.ConversionTomaFisicaDiv * 100).ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("BG" + row.ToString(), (ele.GananciaDiaria * 100).ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("BH" + row.ToString(), (ele.MachosPeso * 100).ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("BI" + row.ToString(), (ele.HembrasPeso * 100).ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("BJ" + row.ToString(), ele.Temperatura.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("BK" + row.ToString(), ele.TemperaturaMaxima.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("BL" + row.ToString(), ele.TemperaturaMinima.ToString().Replace(',', '.'), dataRow, 8);
                    // FugasAberturas holds a catalog id, so the cell shows the catalog name as
                    // text, or the placeholder when the id is not positive.
                    AppendTextCell("BM" + row.ToString(), (ele.FugasAberturas > 0) ? CatalogoLogic.ObtenerCatalogoDadoIdCatalogo(ele.FugasAberturas).Nombre : " ---- ", dataRow, 8);
                    AppendNumberCell("BN" + row.ToString(), ele.ConsumoGas.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("BO" + row.ToString(), ele.HumedadRelativa.ToString().Replace(',', '.'), dataRow, 8);
                    AppendTextCell("BP" + row.ToString(), (ele.CalidadCama > 0) ? CatalogoLogic.ObtenerCatalogoDadoIdCatalogo(ele.CalidadCama).Nombre : " ---- ", dataRow, 8);
                    AppendTextCell("BQ" + row.ToString(), (ele.CalefacionVentilacion > 0) ? CatalogoLogic.ObtenerCatalogoDadoIdCatalogo(ele.CalefacionVentilacion).Nombre : " ---- ", dataRow, 8);
                    AppendNumberCell("BR" + row.ToString(), ele.CriadorasVentiladores.ToString().Replace(',', '.'), dataRow, 8);
                    AppendTextCell("BS" + row.ToString(), (ele.ManejoComederos > 0) ? CatalogoLogic.ObtenerCatalogoDadoIdCatalogo(ele.ManejoComederos).Nombre : " ---- ", dataRow, 8);
                    // CantidadManejoComederos is converted and written as a text cell, not a
                    // number cell, even though it goes through the same comma replacement.
                    AppendTextCell("BT" + row.ToString(), ele.CantidadManejoComederos.ToString().Replace(',', '.'), dataRow, 8);
                    AppendTextCell("BU" + row.ToString(), (ele.AlturaComederos > 0) ? CatalogoLogic.ObtenerCatalogoDadoIdCatalogo(ele.AlturaComederos).Nombre : " ---- ", dataRow, 8);
                    AppendTextCell("BV" + row.ToString(), (ele.AlturaBebederos > 0) ? CatalogoLogic.ObtenerCatalogoDadoIdCatalogo(ele.AlturaBebederos).Nombre : " ---- ", dataRow, 8);
                    // ProgramaLuzHorarios is a string written as text. Any comma in it is also
                    // turned into a dot.
                    AppendTextCell("BW" + row.ToString(), ele.ProgramaLuzHorarios.Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("BX" + row.ToString(), ele.LecturasAgua.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("BY" + row.ToString(), ele.ConsumoAguaLitros.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("BZ" + row.ToString(), ele.CloroPrimerBebedero.ToString().Replace(',', '.'), dataRow, 8);
                    AppendNumberCell("CA" + row.ToString(), ele.CloroUltimoBebedero.ToString().Replace(',', '.'), dataRow, 8);
                    AppendTextCell("CB" + row.ToString(), (ele.MedicacionesVacunaciones > 0) ? CatalogoLogic.ObtenerCatalogoDadoIdCatalogo(ele.MedicacionesVacunaciones).Nombre : " ---- ", dataRow, 8);
                    AppendNumberCell("CC" + row.ToString(), ele.Fumigaciones.ToString().Replace(',', '.'), dataRow, 8);
                    // Written as text, as the user typed it.
                    AppendTextCell("CD" + row.ToString(), ele.Observaciones.ToString(), dataRow, 8);
                    // CostoReferenteDiario fills CE, the last column, which matches the last
                    // header title.
                    AppendNumberCell("CE" + row.ToString(), ele.CostoReferenteDiario.ToString().Replace(',', '.'), dataRow, 8);



                    // The row is added to the sheet data only after all its cells are appended, so
                    // rows stay in ascending RowIndex order.
                    sheetData.Append(dataRow);
                    // The row counter advances once per record, keeping RowIndex and the cell
                    // references in step for the next row.
                    row++;
                }

                // The sheet data is attached only once all rows exist, and the worksheet is then
                // assigned to its part and saved.
                worksheet.Append(sheetData);
                worksheetPart.Worksheet = worksheet;
                // Saving writes the worksheet XML into the part created earlier. That part must
                // have content before the workbook points to it.
                worksheetPart.Worksheet.Save();

                // The Sheet entry links the workbook to the worksheet. Id must be the relationship
                // id of worksheetPart, or the workbook would refer to a missing part. SheetId 1
                // fits because this is the only sheet.
                Sheet sheet = new Sheet()
                {
                    Name = "RegistroDiario",
                    SheetId = 1,
                    Id = workbookpart.GetIdOfPart(worksheetPart)
                };

                // The sheet list is appended to the workbook after the styles part is already
                // attached, so the workbook element holds only this Sheets list.
                sheets.Append(sheet);
                workbook.Append(sheets);
                // Saving the workbook after the sheet list is in place writes the complete
                // workbook XML, and Close then finishes the package inside the stream.
                workbook.Save();
                doc.Close();

            }

            // The returned stream holds the whole package. Its read position is not reset here, so
            // a caller that reads from the start may need to seek back to zero first.
            return memoryStream;

        }

        #endregion

        #region Private

        /// <summary>
        /// Builds the one stylesheet used by the report. Fonts, fills and borders are referenced by
        /// their position in their own lists, and cells reference the cell formats by position. The
        /// indices in the CellFormat entries and in the calls above are only correct if append
        /// order stays as written.
        /// </summary>
        private Stylesheet StyleSheet()
        {
            // Create the Stylesheet object.
            Stylesheet stylesheet = new Stylesheet();

            #region Fonts


            // <fonts>
            Fonts fonts = new Fonts();

            // <font>
            Font fontNormal = new Font();
            // <fontSize>
            FontSize fontSize = new FontSize() { Val = 11 };
            // <color>
            Color colorFont = new Color() { Rgb = new HexBinaryValue() { Value = "000000" } };
            // <name>
            FontName fontName = new FontName() { Val = "Calibri" };
            // Font 0 is plain black Calibri 11. It is the default font that cell formats with
            // FontId 0 use.
            fontNormal.FontSize = fontSize;
            fontNormal.Color = colorFont;
            fontNormal.FontName = fontName;

            // </font>
            fonts.Append(fontNormal);
            // <font>
            Font fontBold = new Font();
            // Font 1 is font 0 with Bold added, and it is the font the header style uses.
            fontBold.Append(new Bold());
            fontBold.FontSize = new FontSize() { Val = 11 };
            fontBold.Color = new Color() { Rgb = new HexBinaryValue() { Value = "000000" } };
            fontBold.FontName = new FontName() { Val = "Calibri" };
            fonts.Append(fontBold);

            //title
            Font fontTitle = new Font();
            // Font 2 is a 25-point bold white Arial Black. White text needs a colored fill to be
            // visible, as the cell formats that use FontId 2 with fill 2 provide.
            fontTitle.Append(new Bold());
            // <fontSize>
            FontSize fontSizeNormalTitle = new FontSize() { Val = 25 };
            // <color>
            Color colorTitle = new Color() { Rgb = new HexBinaryValue() { Value = "FFFFFF" } };
            // <name>
            FontName fontNameTitle = new FontName() { Val = "Arial Black" };
            fontTitle.FontSize = fontSizeNormalTitle;
            fontTitle.Color = colorTitle;
            fontTitle.FontName = fontNameTitle;

            // </font>
            fonts.Append(fontTitle);
            // <font>
            Font fontSmallTitle = new Font();
            // Font 3 is a 16-point bold black Calibri, used only by the cell format at index 6.
            fontSmallTitle.Append(new Bold());
            // <fontSize>
            FontSize fontSizeSmallTitle = new FontSize() { Val = 16 };
            // <color>

            Color colorSmallTitle = new Color() { Rgb = new HexBinaryValue() { Value = "000000" } };
            // <name>
            FontName fontNameSmallTitle = new FontName() { Val = "Calibri" };
            fontSmallTitle.FontSize = fontSizeSmallTitle;
            fontSmallTitle.Color = colorSmallTitle;
            fontSmallTitle.FontName = fontNameSmallTitle;
            fonts.Append(fontSmallTitle);


            // </font>
            Font fontHeader = new Font();
            // <fontSize>
            FontSize fontSizeHeader = new FontSize() { Val = 11 };
            // <color>
            Color colorHeader = new Color() { Rgb = new HexBinaryValue() { Value = "FFFFFF" } };
            // <name>
            FontName fontNameHeader = new FontName() { Val = "Calibri" };
            // Font 4 is white Calibri 11 without bold, used by the cell format at index 7 with the
            // colored fill.
            fontHeader.FontSize = fontSizeHeader;
            fontHeader.Color = colorHeader;
            fontHeader.FontName = fontNameHeader;

            // </font>
            fonts.Append(fontHeader);

            // </fonts>

            #endregion

            #region Fills


            // <fills>
            Fills fills = new Fills();

            // <fill>
            //not use default exist fill none 
            Fill fillNone = new Fill
            {
                PatternFill = new PatternFill()
                {
                    PatternType = PatternValues.None
                }
            }; //index 0
            // Excel reserves the first two fill slots for the none and gray125 patterns, so they
            // are added first and custom fills start at index 2.
            fills.Append(fillNone);

            //not use default exist fill grey125
            Fill fillGray125= new Fill
            {
                PatternFill = new PatternFill() {
                              PatternType = PatternValues.Gray125}
                 };//index 1
            // Fill 1 is the reserved gray125 pattern. No cell format here refers to it.
            fills.Append(fillGray125);

            Fill fillHeader = new DocumentFormat.OpenXml.Spreadsheet.Fill
            {
                PatternFill = new DocumentFormat.OpenXml.Spreadsheet.PatternFill
                {
                    PatternType = DocumentFormat.OpenXml.Spreadsheet.PatternValues.Solid,
                    ForegroundColor = new DocumentFormat.OpenXml.Spreadsheet.ForegroundColor { Rgb = new DocumentFormat.OpenXml.HexBinaryValue() { Value = "ACB9CA" } }
                }
            }; //index 2
            // Fill 2 is a solid light blue-gray background used by cell formats 3 to 5 and 7.
            fills.Append(fillHeader);

            Fill fillRow = new DocumentFormat.OpenXml.Spreadsheet.Fill
            {
                PatternFill = new DocumentFormat.OpenXml.Spreadsheet.PatternFill
                {
                    PatternType = DocumentFormat.OpenXml.Spreadsheet.PatternValues.Solid,
                    ForegroundColor = new DocumentFormat.OpenXml.Spreadsheet.ForegroundColor { Rgb = new DocumentFormat.OpenXml.HexBinaryValue() { Value = "EAEAEA" } }
                }
            }; //index 3
            // Fill 3 is a solid light gray background used by the striped or wrapped formats from
            // index 10 onward.
            fills.Append(fillRow);


            #endregion

            #region Borders

            // Border 0 has empty sides, meaning no border. Border 1 draws thin, automatically
            // colored lines on all four sides.
            Borders borders = new Borders();

            Border border = new DocumentFormat.OpenXml.Spreadsheet.Border
            {
                LeftBorder = new DocumentFormat.OpenXml.Spreadsheet.LeftBorder(),
                RightBorder = new DocumentFormat.OpenXml.Spreadsheet.RightBorder(),
                TopBorder = new DocumentFormat.OpenXml.Spreadsheet.TopBorder(),
                BottomBorder = new DocumentFormat.OpenXml.Spreadsheet.BottomBorder(),
                DiagonalBorder = new DocumentFormat.OpenXml.Spreadsheet.DiagonalBorder()
            }; //index 0
            borders.Append(border);//zero 

            // The thin border is index 1. Every cell format that sets BorderId = 1, including
            // styles 2 and 8 used by the report, gets a full outline.
            Border border2 = new DocumentFormat.OpenXml.Spreadsheet.Border
            {
                LeftBorder = new DocumentFormat.OpenXml.Spreadsheet.LeftBorder
                {
                    Style = DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues.Thin,
                    Color = new DocumentFormat.OpenXml.Spreadsheet.Color { Auto = true }
                },
                RightBorder = new DocumentFormat.OpenXml.Spreadsheet.RightBorder
                {
                    Style = DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues.Thin,
                    Color = new DocumentFormat.OpenXml.Spreadsheet.Color { Auto = true }
                },
                TopBorder = new DocumentFormat.OpenXml.Spreadsheet.TopBorder
                {
                    Style = DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues.Thin,
                    Color = new DocumentFormat.OpenXml.Spreadsheet.Color { Auto = true }
                },
                BottomBorder = new DocumentFormat.OpenXml.Spreadsheet.BottomBorder
                {
                    Style = DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues.Thin,
                    Color = new DocumentFormat.OpenXml.Spreadsheet.Color { Auto = true }
                },
                DiagonalBorder = new DocumentFormat.OpenXml.Spreadsheet.DiagonalBorder()
            };
            borders.Append(border2);//1

            #endregion

            #region CellFormats


            // The position of each CellFormat in this list is the StyleIndex a cell uses. The
            // report relies on index 2 for the header and index 8 for data.
            CellFormats cellFormats = new CellFormats();

            //0
            CellFormat noStyle = new CellFormat
            {
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                ApplyFill = true
            };
            // Index 0 is the default format that cells without a StyleIndex fall back on.
            cellFormats.Append(noStyle);

            // Index 1 is the plain bordered cell with wrapped text and no number format.
            CellFormat cellFormatStyleTagTd = new CellFormat
            {
                FontId = 0,
                FillId = 0,
                BorderId = 1,
                Alignment = new Alignment { WrapText = true },
                ApplyFill = true
            };
            cellFormats.Append(cellFormatStyleTagTd);

            // Index 2, used for the header row, combines the bold font with the thin border and
            // wrapped text.
            CellFormat cellFormatStyleTagTh = new CellFormat
            {
                FontId = 1,
                FillId = 0,
                BorderId = 1,
                Alignment = new Alignment { WrapText = true },
                ApplyFill = true
            };
            cellFormats.Append(cellFormatStyleTagTh);

            // Index 3 puts the colored fill 2 under normal text, without borders.
            CellFormat cellFormatStyleRow = new CellFormat
            {
                FontId = 0,
                FillId = 2,
                BorderId = 0,
                ApplyFill = true
            };
            cellFormats.Append(cellFormatStyleRow);

            // Index 4 shows the large white title font on fill 2, aligned left and centered
            // vertically.
            CellFormat cellFormatStyleRowHeader = new CellFormat
            {
                FontId = 2,
                FillId = 2,
                BorderId = 0,
                Alignment = new Alignment { Horizontal = HorizontalAlignmentValues.Left,Vertical = VerticalAlignmentValues.Center },
                ApplyFill = true
            };
            cellFormats.Append(cellFormatStyleRowHeader);

            CellFormat cellFormatStyleRowHeaderCenter = new CellFormat
            {
                FontId = 2,
                FillId = 2,
                BorderId = 0,
                Alignment = new Alignment { Horizontal = HorizontalAlignmentValues.CenterContinuous,Vertical = VerticalAlignmentValues.Center },
                ApplyFill = true
            };
            cellFormats.Append(cellFormatStyleRowHeaderCenter);

            // Index 6 uses the 16-point bold font with borders and no fill.
            CellFormat cellFormatStyleNA = new CellFormat
            {
                FontId = 3,
                FillId = 0,
                BorderId = 1,
                ApplyFill = true
            };
            cellFormats.Append(cellFormatStyleNA);

            // Index 7 shows white Calibri on fill 2 without wrapping, aligned left.
            CellFormat cellFormatStyleRowDateTime = new CellFormat
            {
                FontId = 4,
                FillId = 2,
                BorderId = 0,
                Alignment = new Alignment { WrapText = false, Horizontal = HorizontalAlignmentValues.Left ,Vertical = VerticalAlignmentValues.Center},
                ApplyFill = true
            };
            cellFormats.Append(cellFormatStyleRowDateTime);


            // Index 8 is the data style: normal font, thin border, wrapped text and built-in
            // format 2, which displays numbers as "0.00". For example, 3 shows as "3.00" and 3.256
            // as "3.26".
            CellFormat cellFormatStyleTagTdDecimal = new CellFormat
            {
                FontId = 0,
                FillId = 0,
                BorderId = 1,
                Alignment = new Alignment { WrapText = true },
                ApplyFill = true,
                NumberFormatId=2,
                ApplyNumberFormat=true
            };
            cellFormats.Append(cellFormatStyleTagTdDecimal);

            // Index 9 is the bold counterpart of index 8, without wrapping.
            CellFormat cellFormatStyleTagThDecimal = new CellFormat
            {
                FontId = 1,
                FillId = 0,
                BorderId = 1,
                ApplyFill = true,
                NumberFormatId=2,
                ApplyNumberFormat=true
            };
            cellFormats.Append(cellFormatStyleTagThDecimal);

            // Index 10 adds the light gray fill 3 to a bordered cell that does not wrap and is
            // aligned left.
            CellFormat cellFormatStyleTagTdNotWrap = new CellFormat
            {
                FontId = 0,
                FillId = 3,
                BorderId = 1,
                Alignment = new Alignment { WrapText = false,Horizontal = HorizontalAlignmentValues.Left ,Vertical = VerticalAlignmentValues.Center},
                ApplyFill = true,
            };
            cellFormats.Append(cellFormatStyleTagTdNotWrap);

            // Index 11 is like index 8 but on the gray fill.
            CellFormat cellFormatStyleTagTdWrapDecimal = new CellFormat
            {
                FontId = 0,
                FillId = 3,
                BorderId = 1,
                Alignment = new Alignment { WrapText = true },
                ApplyFill = true,
                NumberFormatId=2,
                ApplyNumberFormat=true
            };
            cellFormats.Append(cellFormatStyleTagTdWrapDecimal);

            // Index 12 uses built-in format 1, which shows whole numbers, so 3.6 displays as "4"
            // while the stored value keeps its decimals.
            CellFormat cellFormatStyleTagTdWrap = new CellFormat
            {
                FontId = 0,
                FillId = 3,
                BorderId = 1,
                Alignment = new Alignment { WrapText = true },
                ApplyFill = true,
                NumberFormatId=1,
                ApplyNumberFormat=true
            };
            cellFormats.Append(cellFormatStyleTagTdWrap);

            CellFormat cellFormatStyleTagThWrapDecimal = new CellFormat
            {
                FontId = 1,
                FillId = 3,
                BorderId = 1,
                Alignment = new Alignment { WrapText = true },
                ApplyFill = true,
                NumberFormatId=2,
                ApplyNumberFormat=true
            };
            cellFormats.Append(cellFormatStyleTagThWrapDecimal);

            CellFormat cellFormatStyleTagThWrap = new CellFormat
            {
                FontId = 1,
                FillId = 3,
                BorderId = 1,
                Alignment = new Alignment { WrapText = true },
                ApplyFill = true,
                NumberFormatId=1,
                ApplyNumberFormat=true
            };
            cellFormats.Append(cellFormatStyleTagThWrap);

            // Index 15 has the same settings as index 12. It is a separate entry with its own
            // index.
            CellFormat cellFormatStyleRowWrap = new CellFormat
            {
                FontId = 0,
                FillId = 3,
                BorderId = 1,
                Alignment = new Alignment { WrapText = true },
                ApplyFill = true,
                NumberFormatId=1,
                ApplyNumberFormat=true
            };
            cellFormats.Append(cellFormatStyleRowWrap);

            #endregion

            //stylesheet added to main sheet of workbook
            stylesheet.Append(fonts);
            // The parts are appended in the schema's required order, fonts, then fills, borders
            // and cell formats. Changing this order can make the file invalid.
            stylesheet.Append(fills);
            stylesheet.Append(borders);
            stylesheet.Append(cellFormats);


            // The stylesheet is returned without a number-format list, so only built-in formats
            // such as 1 and 2 are available to cells.
            return stylesheet;
        }

        /// <summary>
        /// Create cell with text
        /// </summary>
        /// <param name="cellReference"></param>
        /// <param name="cellStringValue"></param>
        /// <param name="excelRow"></param>
        private void AppendTextCell(string cellReference, string cellStringValue, Row excelRow, UInt32Value styleIndex)
        {
            // The value is stored in the cell itself with the String data type, not in a shared
            // string table. Each text cell carries its own copy of the text.
            Cell cell = new Cell()
            {
                CellReference = cellReference,
                DataType = CellValues.String
            };
            // The text is set as given. A null value leaves the cell without a value.
            CellValue cellValue = new CellValue();
            cellValue.Text = cellStringValue;
            // The style index is not checked against the stylesheet. It must point to an existing
            // cell format, or the file may fail to open cleanly.
            cell.StyleIndex = styleIndex;
            cell.Append(cellValue);
            // The cell is appended at the end of the row, so callers must add cells in ascending
            // column order.
            excelRow.Append(cell);
        }

        /// <summary>
        /// Create cell with number type
        /// </summary>
        /// <param name="cellReference"></param>
        /// <param name="cellStringValue"></param>
        /// <param name="excelRow"></param>
        private void AppendNumberCell(string cellReference, string cellStringValue, Row excelRow, UInt32Value styleIndex)
        {
            // A Number cell stores its text exactly as given. It must already be in invariant form
            // with a dot as the decimal separator, which is why callers replace commas before
            // calling.
            Cell cell = new Cell
            {
                CellReference = cellReference,
                DataType = CellValues.Number
            };
            CellValue cellValue = new CellValue();
            // No parsing or validation happens here. Text such as "1.234,5" would be written as is
            // and not read as a number.
            cellValue.Text = cellStringValue;
            cell.StyleIndex = styleIndex;
            cell.Append(cellValue);
            // As with text cells, the new cell goes to the end of the row, so column order is set
            // by the order of the calls.
            excelRow.Append(cell);
        }

        #endregion



    }
}
