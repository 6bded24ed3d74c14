/*
 * Stores, updates and reads DatosDordalix lines, and each method opens and disposes its own
 * QuataNoEntities context. Updates and the "inserted" flag both find a line by Numdoc, Tiporg and
 * Numren together. For Tiporg "EBA" only, an update of a missing line falls back to an insert. New
 * lines start with EsInsertadoDordalix false, ActualizarDatosDordalixInsertado later sets it true,
 * and ValidarEstadoEnvioDordalixDadoNumeroDocumento reads it per document. Write methods log
 * entity validation failures and return false, while any other exception reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyvoZa.DataAccess;
using SyvoZa.Utils;
using SyvoZa.DataAccess.Models;
using System.Data.Entity.Validation;
using System.Data.Entity.Infrastructure;

namespace SyvoZa.BusinessLogic.Logic
{
	public class DatosDordalixLogic
	{
		/// <summary>
		/// Builds a new entity field by field from modelo. EsInsertadoDordalix and EsBorrado are
		/// forced to false and FechaActualizacion to the current time, while FechaCreacion comes
		/// from the caller. Returns true once SaveChanges succeeds.
		/// </summary>
		public static bool InsertarDatosDordalix(DatosDordalix modelo)
		{
			bool result = true;

			try
			{
				using (QuataNoEntities db = new QuataNoEntities())
				{
					DatosDordalix datos = new DatosDordalix()
					{
						Codemp = modelo.Codemp,
						Tiporg = modelo.Tiporg,
						Numdoc = modelo.Numdoc,
						Codart = modelo.Codart,
						Numren = modelo.Numren,
						Tipdoc = modelo.Tipdoc,
						Codalm = modelo.Codalm,
						Coduni = modelo.Coduni,
						Cantot = modelo.Cantot,
						Cosuni = modelo.Cosuni,
						Costot = modelo.Costot,
						Totven = modelo.Totven,
						Codcli = modelo.Codcli,
						Codven = modelo.Codven,
						Codusu = modelo.Codusu,
						Codmon = modelo.Codmon,
						Codcen = modelo.Codcen,
						Ordenproduccion = modelo.Ordenproduccion,
						Numite = modelo.Numite,
						Nomart = modelo.Nomart,
						Cantid = modelo.Cantid,
						Preuni = modelo.Preuni,
						Totren = modelo.Totren,
						Codiva = modelo.Codiva,
						Valcot = modelo.Valcot,
						Totext = modelo.Totext,
						EsInsertadoDordalix = false,
						FechaCreacion = modelo.FechaCreacion,
						FechaActualizacion = DateTime.Now,
						EsBorrado = false
					};

					db.DatosDordalix.Add(datos);
					db.SaveChanges();
				}
			}
			catch (DbEntityValidationException ex)
			{
				// Flattens every property error of every failing entity into one "; "-separated
				// message for the log.
				var errMsg = string.Join("; ", ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage));
				Log4NetLogger.Error("Se produjo una excepción en la aplicación >> DatosDordalixLogic >> Método: InsertarDatosDordalix >> Excepción: " + errMsg);
				result = false;
			}

			return result;
		}

		public static bool ActualizarDatosDordalix(DatosDordalix modelo)
		{
			bool result = true;

			try
			{
				using (QuataNoEntities db = new QuataNoEntities())
				{
					// Deleted lines are matched too, since EsBorrado is not filtered, and if
					// several rows match only the first one is changed.
					DatosDordalix datos = db.DatosDordalix.FirstOrDefault(x => x.Numdoc == modelo.Numdoc && x.Tiporg == modelo.Tiporg && x.Numren == modelo.Numren);

					if (datos != null)
					{
						// Numdoc and Tiporg are not reassigned, and EsInsertadoDordalix, EsBorrado
						// and FechaCreacion keep their stored values.
						datos.Codemp = modelo.Codemp;
						datos.Codart = modelo.Codart;
						datos.Numren = modelo.Numren;
						datos.Tipdoc = modelo.Tipdoc;
						datos.Codalm = modelo.Codalm;
						datos.Coduni = modelo.Coduni;
						datos.Cantot = modelo.Cantot;
						datos.Cosuni = modelo.Cosuni;
						datos.Costot = modelo.Costot;
						datos.Totven = modelo.Totven;
						datos.Codcli = modelo.Codcli;
						datos.Codven = modelo.Codven;
						datos.Codusu = modelo.Codusu;
						datos.Codmon = modelo.Codmon;
						datos.Codcen = modelo.Codcen;
						datos.Ordenproduccion = modelo.Ordenproduccion;
						datos.Numite = modelo.Numite;
						datos.Nomart = modelo.Nomart;
						datos.Cantid = modelo.Cantid;
						datos.Preuni = modelo.Preuni;
						datos.Totren = modelo.Totren;
						datos.Codiva = modelo.Codiva;
						datos.Valcot = modelo.Valcot;
						datos.Totext = modelo.Totext;
						datos.FechaActualizacion = DateTime.Now;

						db.SaveChanges();
					}
					else
					{
						// A missing line is created only for Tiporg "EBA", and the result is the
						// insert's.
						if (modelo.Tiporg == "EBA")
						{
							// The insert opens its own context while this one is still open, and
							// it starts the line with EsInsertadoDordalix false and the caller's
							// FechaCreacion.
							result = InsertarDatosDordalix(modelo);
						}
						else
						{
							// Any other Tiporg with no matching line writes nothing and reports
							// false.
							result = false;							
						}
					}					
				}
			}
			catch (DbEntityValidationException ex)
			{
				var errMsg = string.Join("; ", ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage));
				Log4NetLogger.Error("Se produjo una excepción en la aplicación >> DatosDordalixLogic >> Método: ActualizarDatosDordalix >> Excepción: " + errMsg);
				result = false;
			}

			return result;
		}


		/// <summary>
		/// Sets the flag on the single line matched by the same three-field key, so other lines of
		/// the same Numdoc keep their own flag. Returns false when no line matches.
		/// </summary>
		public static bool ActualizarDatosDordalixInsertado(DatosDordalix modelo)
		{
			bool result = true;

			try
			{
				using (QuataNoEntities db = new QuataNoEntities())
				{
					DatosDordalix datos = db.DatosDordalix.FirstOrDefault(x => x.Numdoc == modelo.Numdoc && x.Tiporg == modelo.Tiporg && x.Numren == modelo.Numren);

					if (datos != null)
					{
						datos.EsInsertadoDordalix = true;
						datos.FechaActualizacion = DateTime.Now;

						db.SaveChanges();
					}
					else
					{
						result = false;
					}
				}
			}
			catch (DbEntityValidationException ex)
			{
				var errMsg = string.Join("; ", ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage));
				Log4NetLogger.Error("Se produjo una excepción en la aplicación >> DatosDordalixLogic >> Método: ActualizarDatosDordalixInsertado >> Excepción: " + errMsg);
				result = false;
			}

			return result;
		}


		/// <summary>
		/// The number is the prefix plus one more than the count of distinct Numdoc values on
		/// all lines, deleted ones included, padded to five digits. For example, 12 distinct
		/// documents with prefix "VT" give "VT00013". The count covers documents of every prefix.
		/// </summary>
		public static string GenerarNumeroDocumentoDordalix(string prefijoDocumento)
		{
			int incremental = 1;
			string correlativoFinal;

			using (QuataNoEntities db = new QuataNoEntities())
			{
				// Deleted lines still count, so a deleted document's number is never given again.
				var totalCount = db.DatosDordalix
					.Select(x => x.Numdoc).Distinct().ToList().Count();

				if (totalCount > 0)
					incremental = totalCount + 1;
			}

			// "D5" pads to at least five digits: 7 gives "00007", and 100000 stays six digits.
			correlativoFinal = prefijoDocumento + incremental.ToString("D5");

			return correlativoFinal;
		}

		/// <summary>
		/// Returns the non-deleted lines of one document. With no match the result is an empty
		/// list, never null.
		/// </summary>
		public static List<DatosDordalix> ObtenerListaDatosDordalixDadoNumeroDocumento(string numDoc)
		{
			List<DatosDordalix> listaDatosDordalix = new List<DatosDordalix>();

			using (QuataNoEntities db = new QuataNoEntities())
			{
				List<DatosDordalix> datosDordalix = db.DatosDordalix.Where(x => x.Numdoc == numDoc && x.EsBorrado == false).Distinct().ToList();

				if (datosDordalix.Any())
				{
					listaDatosDordalix = datosDordalix;
				}
			}

			return listaDatosDordalix;
		}


		public static bool ValidarEstadoEnvioDordalixDadoNumeroDocumento(string numDoc)
		{
			bool estaEnviado = false;

			using (QuataNoEntities db = new QuataNoEntities())
			{
				// One non-deleted line marked as inserted is enough, so a document whose lines are
				// only partly marked still reports true.
				if (db.DatosDordalix.FirstOrDefault(x => x.Numdoc == numDoc && x.EsInsertadoDordalix == true && x.EsBorrado == false) != null)
				{
					estaEnviado = true;
				}
			}

			return estaEnviado;
		}
	}
}
