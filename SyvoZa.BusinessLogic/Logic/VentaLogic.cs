/*
 * Records sales (Venta) per lote and reads back the ones not marked as deleted. RegistrarVenta and
 * ActualizarVenta both pass the incoming PesoVivo and PrecioLibra strings through
 * CalcularValoresRegistroVenta, which parses them and derives the average weight and the total
 * value. Registration also stores a weight-unit catalog id chosen from the customer type and
 * copies the lote's production order. Each method uses its own context. Entity validation failures
 * are logged and reported as false, and parse errors are rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyvoZa.DataAccess;
using SyvoZa.DataAccess.Models;
using SyvoZa.Utils;
using System.Data.Entity.Validation;
using System.Globalization;

namespace SyvoZa.BusinessLogic.Logic
{
	public class VentaLogic
	{
		public static bool RegistrarVenta(VentaModel modelo)
		{
			bool result = false;

			try
			{
				using (QuataNoEntities db = new QuataNoEntities())
				{
					// The static string.Equals is ordinal and case-sensitive, so only an exact
					// "Procesadora" gets the KG id; any other type, including "procesadora", gets
					// LB.
					string tipoCliente = ClienteLogic.ObtenerTipoClienteDadoIdCliente(modelo.IdCliente);
					int catalogoPeso = 0;

					if (string.Equals(tipoCliente, "Procesadora"))
					{
						catalogoPeso = CatalogoLogic.ObtenerIdCatalogoDadoNombre("KG");
					}
					else
					{
						catalogoPeso = CatalogoLogic.ObtenerIdCatalogoDadoNombre("LB");
					}

					// The unit id is only stored: the calculation multiplies PesoVivo by
					// PrecioLibra as given, whatever unit was chosen.
					Venta ventaResul = CalcularValoresRegistroVenta(modelo);

					// OrdenProduccion is null when the lote does not exist or is marked deleted.
					Venta venta = new Venta()
					{
						IdCliente = modelo.IdCliente,
						IdLote = modelo.IdLote,
						FechaVenta = modelo.FechaVenta,
						CantidadPollos = modelo.CantidadPollos,
						NumeroPedido = modelo.NumeroPedido,
						PesoVivo = ventaResul.PesoVivo,
						DiaCrianza = modelo.DiaCrianza,
						PrecioLibra = ventaResul.PrecioLibra,
						PromedioPeso = ventaResul.PromedioPeso,
						ValorTotal = ventaResul.ValorTotal,
						TipoPollo = modelo.TipoPollo,
						UnidadPeso = catalogoPeso,
						FechaCreacion = DateTime.Now,
						FechaActualizacion = DateTime.Now,
						EsBorrado = false,
						OrdenProduccion = ObtenerOrdenProduccion(modelo.IdLote)
					};

					db.Venta.Add(venta);
					db.SaveChanges();

					// Reached only after a successful save. A non-validation exception from
					// SaveChanges propagates instead of returning false.
					result = true;
				}
			}
			catch (DbEntityValidationException ex)
			{
				var errMsg = string.Join("; ", ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage));
				Log4NetLogger.Error("Se produjo una excepción en la aplicación >> VentaLogic >> Método: RegistrarVenta >> Excepción: " + errMsg);
				result = false;
			}

			return result;
		}

		public static List<Venta> ObtenerListaVentasRegistradas()
		{
			List<Venta> listaVentas = new List<Venta>();

			using (QuataNoEntities db = new QuataNoEntities())
			{
				List<Venta> ventas = db.Venta.Where(x => x.EsBorrado == false).ToList();

				if (ventas.Any())
				{
					listaVentas = ventas;
				}
			}

			return listaVentas;
		}

		public static Venta ObtenerVentaDadoIdVenta(int idVenta)
		{
			// A missing or deleted sale yields a new default-valued Venta rather than null.
			Venta ventaResul = new Venta();

			using (QuataNoEntities db = new QuataNoEntities())
			{
				Venta venta = db.Venta.FirstOrDefault(x => x.IdVenta == idVenta && x.EsBorrado == false);

				if (venta != null)
				{
					ventaResul = venta;
				}
			}

			return ventaResul;
		}

		public static List<Venta> ObtenerListaVentasDadoIdLote(int idLote)
		{
			List<Venta> listaVentas = new List<Venta>();

			using (QuataNoEntities db = new QuataNoEntities())
			{
				List<Venta> ventas = db.Venta.Where(x => x.IdLote == idLote && x.EsBorrado == false).ToList();

				if (ventas.Any())
				{
					listaVentas = ventas;
				}
			}

			return listaVentas;
		}

		/// <summary>
		/// Example: 100 chickens, PesoVivo "450,5" and PrecioLibra "1,20" give pesoVivo 450.5,
		/// promedioPeso 4.505 and valorTotal 540.600. Parse failures are logged with the full
		/// exception and then rethrown.
		/// </summary>
		public static Venta CalcularValoresRegistroVenta(VentaModel modeloInicial)
		{
			try
			{
				Venta ventaResul = new Venta();
				int cantidadPollos = modeloInicial.CantidadPollos;
				decimal pesoVivo = ObtenerValorDecimalDeString(modeloInicial.PesoVivo);
				decimal precioLibra = ObtenerValorDecimalDeString(modeloInicial.PrecioLibra);
				decimal promedioPeso = 0;

				// With zero or negative chickens the division is skipped and promedioPeso stays 0.
				if (cantidadPollos > 0)
				{
					promedioPeso = pesoVivo / cantidadPollos;
				}
				decimal valorTotal = pesoVivo * precioLibra;

				ventaResul.CantidadPollos = cantidadPollos;
				ventaResul.PesoVivo = pesoVivo;
				ventaResul.PrecioLibra = precioLibra;
				ventaResul.PromedioPeso = promedioPeso;
				ventaResul.ValorTotal = valorTotal;

				return ventaResul;
			}
			catch (Exception ex)
			{
				Log4NetLogger.Error("Se produjo una excepción en la aplicación >> VentaLogic >> Método: CalcularValoresRegistroVenta >> Excepción: " + ex);
				throw;
			}
		}

		/// <summary>
		/// A decimal comma is read as a decimal point, and the rest is parsed with the invariant
		/// culture. Null or empty input gives 0.
		/// </summary>
		public static decimal ObtenerValorDecimalDeString(string valor)
		{
			decimal valorResultado = 0;

			// That exact literal is also returned as 0 without parsing.
			if (!string.IsNullOrEmpty(valor) && valor != "0%2C000")
			{
				// "12,75" becomes "12.75" and parses to 12.75. A value that already has a point
				// and also uses comma grouping, such as "1,234.5", becomes "1.234.5" and throws
				// FormatException.
				valorResultado = decimal.Parse(valor.Replace(',', '.'), CultureInfo.InvariantCulture);
			}

			return valorResultado;
		}

		public static bool ActualizarVenta(VentaModel modelo)
		{
			bool result = true;

			try
			{
				using (QuataNoEntities db = new QuataNoEntities())
				{
					// The sale is matched by IdVenta alone, so a sale marked as deleted is updated
					// too. IdCliente, IdLote, FechaVenta, DiaCrianza, UnidadPeso and
					// OrdenProduccion keep their stored values.
					Venta venta = db.Venta.FirstOrDefault(x => x.IdVenta == modelo.IdVenta);

					if (venta != null)
					{
						Venta ventaResul = CalcularValoresRegistroVenta(modelo);

						venta.CantidadPollos = modelo.CantidadPollos;
						venta.NumeroPedido = modelo.NumeroPedido;
						venta.PesoVivo = ventaResul.PesoVivo;
						venta.PrecioLibra = ventaResul.PrecioLibra;
						venta.PromedioPeso = ventaResul.PromedioPeso;
						venta.ValorTotal = ventaResul.ValorTotal;
						venta.TipoPollo = modelo.TipoPollo;
						venta.FechaActualizacion = DateTime.Now;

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
				Log4NetLogger.Error("Se produjo una excepción en la aplicación >> VentaLogic >> Método: ActualizarVenta >> Excepción: " + errMsg);
				result = false;
			}

			return result;
		}


		/// <summary>
		/// Takes the first non-deleted lote with that id and returns null when there is none.
		/// </summary>
		public static string ObtenerOrdenProduccion(int idLote)
		{
			string ordenProduccion = null;

			using (QuataNoEntities db = new QuataNoEntities())
			{
				List<Lote> lotes = db.Lote.Where(x => x.IdLote == idLote && x.EsBorrado == false).ToList();

				if (lotes.Any())
				{
					ordenProduccion = lotes.First().OrdenProduccion;
				}
			}

			return ordenProduccion;
		}


		public static bool ExistePedido(int idLote, string numeroPedido)
		{
			bool existePedido = false;

			using (QuataNoEntities db = new QuataNoEntities())
			{
				// A matching order number on another lote, or on a deleted sale, does not count.
				if (db.Venta.Where(x => x.IdLote == idLote && x.EsBorrado == false && x.NumeroPedido == numeroPedido).ToList().Any())
				{
					existePedido = true;
				}
			}

			return existePedido;
		}


		public static bool EliminarVenta(int idVenta)
		{
			bool result = true;

			try
			{
				using (QuataNoEntities db = new QuataNoEntities())
				{
					// The row is physically removed rather than flagged with EsBorrado. An id that
					// does not exist changes nothing and still returns true.
					Venta venta = db.Venta.Where(x => x.IdVenta == idVenta).FirstOrDefault();

					if (venta != null)
					{
						db.Venta.Remove(venta);
						db.SaveChanges();
					}
				}
			}
			catch (DbEntityValidationException ex)
			{
				var errMsg = string.Join("; ", ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage));
				Log4NetLogger.Error("Se produjo una excepción en la aplicación >> VentaLogic >> Método: EliminarVenta >> Excepción: " + errMsg);
				result = false;
			}

			return result;
		}
	}
}
