using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using SyvoZa.BusinessLogic.Logic;
using SyvoZa.Controllers;
using SyvoZa.DataAccess;
using SyvoZa.DataAccess.Models;
using Xunit;
using static WebResource.Resource;

namespace SyvoZa.Tests
{
    /// <summary>Short ways to register users, houses, incubators and flocks through the controllers.</summary>
    public abstract class PruebaAltas : Prueba
    {
        protected static int IdCatalogo(string nombre) => CatalogoLogic.ObtenerIdCatalogoDadoNombre(nombre);

        protected static void Redirige(ActionResult resultado, string controlador, string accion)
        {
            var redireccion = Assert.IsType<RedirectToRouteResult>(resultado);
            Assert.Equal(controlador, redireccion.RouteValues["controller"]);
            Assert.Equal(accion, redireccion.RouteValues["action"]);
        }

        protected static void Rechaza(Controller controlador, ActionResult resultado, string mensaje)
        {
            Assert.IsType<ViewResult>(resultado);
            Assert.Equal(mensaje, controlador.ViewBag.ErrorMessage);
        }

        protected static T Modelo<T>(ActionResult resultado) => Assert.IsType<T>(Assert.IsType<ViewResult>(resultado).Model);

        protected static Usuario NuevoUsuarioModelo(string username, string rol, string clave = "clave123") => new Usuario
        {
            IdRol = RolLogic.ObtenerListaRolesActivos().Single(r => r.Nombre == rol).IdRol,
            Nombre = "Usuario " + username,
            Identificacion = "09" + username,
            TipoIdentificacion = IdCatalogo("Cédula"),
            Username = username,
            Password = clave,
            Email = username + "@granja.ec"
        };

        protected static int NuevoUsuario(string username, string rol)
        {
            Redirige(Controlador<UsuarioController>().Registro(NuevoUsuarioModelo(username, rol)), "Confirmacion", "Index");
            return UsuarioLogic.ObtenerUsuarioDadoUsername(username).IdUsuario;
        }

        protected static GalponModel GalponModelo(string nombre, string abreviatura, int idSupervisor, int idGalponero, string area = "120.5") => new GalponModel
        {
            Nombre = nombre,
            Descripcion = "Galpón de engorde",
            Abreviatura = abreviatura,
            Area = area,
            Clima = IdCatalogo("Cálido"),
            CodigoInternoBodega = "B01",
            Bodega = "Bodega 1",
            CodigoArticuloDordalix = "ART-01",
            IdSupervisor = idSupervisor,
            IdGalponero = idGalponero
        };

        protected static int NuevoGalpon(string nombre, int idSupervisor, int idGalponero)
        {
            Redirige(Controlador<GalponController>().Registro(GalponModelo(nombre, nombre.Replace(" ", ""), idSupervisor, idGalponero)), "Confirmacion", "Index");
            return GalponLogic.ObtenerListaGalponesActivos().Single(g => g.Nombre == nombre).IdGalpon;
        }

        protected static int NuevaIncubadora(string nombre)
        {
            Redirige(Controlador<IncubadoraController>().Registro(new Incubadora { Nombre = nombre, Descripcion = "Proveedor de pollito BB" }), "Confirmacion", "Index");
            return IncubadoraLogic.ObtenerListaIncubadorasActivas().Single(i => i.Nombre == nombre).IdIncubadora;
        }

        protected static LoteModel ModeloLote(int idGalpon, int idIncubadora, string nombre, int numero) => new LoteModel
        {
            IdGalpon = idGalpon, IdIncubadora = idIncubadora, Lote1 = numero, Anio = 2025, CantidadPollos = 10000,
            Raza = IdCatalogo("Cobb 500"), TipoPollo = IdCatalogo("Mixto"), CostoPolloBB = "0.45", OrdenProduccion = "OP-" + numero,
            Nombre = nombre, Descripcion = "Lote de pruebas", LoteReproductoras = "R-1"
        };

        /// <summary>An open flock in the house, registered by admin through LoteController.Registro.</summary>
        protected static void NuevoLote(int idGalpon, int idIncubadora)
        {
            Redirige(Controlador<LoteController>().Registro(ModeloLote(idGalpon, idIncubadora, "Lote 1", 1)), "Confirmacion", "Index");
            Assert.Contains(LoteLogic.ObtenerListaLotesAbiertos(), l => l.IdGalpon == idGalpon && l.IdIncubadora == idIncubadora);
        }
    }

    public class LoteAbiertoTests : PruebaAltas
    {
        [Fact]
        public void EliminarIncubadoraOGalponConLoteAbiertoSeRechaza()
        {
            int idGalpon = NuevoGalpon("Galpón 1", NuevoUsuario("supervisor1", "Supervisor"), NuevoUsuario("galponero1", "Galponero"));
            int idIncubadora = NuevaIncubadora("Incubadora Norte");
            NuevoLote(idGalpon, idIncubadora);

            var incubadoras = Controlador<IncubadoraController>();
            Redirige(incubadoras.Eliminar(new Incubadora { IdIncubadora = idIncubadora }), "Incubadora", "Listado");
            Assert.Equal(MensajeErrorLoteActivo, incubadoras.TempData["ErrorIncubadora"]);
            Assert.Contains(Modelo<List<Incubadora>>(incubadoras.Listado()), i => i.IdIncubadora == idIncubadora);
            Assert.Equal(MensajeErrorLoteActivo, incubadoras.ViewBag.ErrorMessage);

            var galpones = Controlador<GalponController>();
            Redirige(galpones.Eliminar(new Galpon { IdGalpon = idGalpon }), "Galpon", "Listado");
            Assert.Equal(MensajeErrorLoteActivo, galpones.TempData["ErrorGalpon"]);
            Assert.Contains(Modelo<List<Galpon>>(galpones.Listado()), g => g.IdGalpon == idGalpon);
            Assert.Equal(MensajeErrorLoteActivo, galpones.ViewBag.ErrorMessage);
        }

        [Fact]
        public void EliminarSupervisorOGalponeroConLoteAbiertoSeRechazaYSinLoteSePermite()
        {
            int supervisorConLote = NuevoUsuario("supervisor1", "Supervisor"), galponeroConLote = NuevoUsuario("galponero1", "Galponero");
            int supervisorSinLote = NuevoUsuario("supervisor2", "Supervisor"), galponeroSinLote = NuevoUsuario("galponero2", "Galponero");
            // Their first house has no flock; the open one is in their second house.
            NuevoGalpon("Galpón 0", supervisorConLote, galponeroConLote);
            NuevoLote(NuevoGalpon("Galpón 1", supervisorConLote, galponeroConLote), NuevaIncubadora("Incubadora Norte"));
            NuevoGalpon("Galpón 2", supervisorSinLote, galponeroSinLote);

            foreach (int id in new[] { supervisorConLote, galponeroConLote })
            {
                var controlador = Controlador<UsuarioController>();
                Redirige(controlador.Eliminar(new Usuario { IdUsuario = id }), "Usuario", "Listado");
                Assert.Equal(MensajeErrorLoteActivo, controlador.TempData["ErrorUsuario"]);
                Assert.Equal(id, UsuarioLogic.ObtenerUsuarioDadoIdUsuario(id).IdUsuario);
            }
            foreach (int id in new[] { supervisorSinLote, galponeroSinLote })
            {
                Redirige(Controlador<UsuarioController>().Eliminar(new Usuario { IdUsuario = id }), "Confirmacion", "EliminarRegistro");
                Assert.DoesNotContain(UsuarioLogic.ObtenerListaUsuariosActivos(), u => u.IdUsuario == id);
            }
        }
    }
}
