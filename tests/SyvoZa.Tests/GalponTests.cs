using System.Collections.Generic;
using System.Linq;
using SyvoZa.BusinessLogic.Logic;
using SyvoZa.Controllers;
using SyvoZa.DataAccess;
using Xunit;
using static WebResource.Resource;

namespace SyvoZa.Tests
{
    public class GalponTests : PruebaAltas
    {
        [Fact]
        public void RegistroListadoActualizacionYEliminacionDeGalpon()
        {
            // NuevoUsuario returns the new user's id. A house needs one supervisor and one house
            // worker.
            int supervisor = NuevoUsuario("supervisor1", "Supervisor"), galponero = NuevoUsuario("galponero1", "Galponero");
            int otroGalponero = NuevoUsuario("galponero2", "Galponero");
            var controlador = Controlador<GalponController>();
            // Name and abbreviation are padded to check that they are stored trimmed.
            Redirige(controlador.Registro(GalponModelo(" Galpón 1 ", " G1 ", supervisor, galponero)), "Confirmacion", "Index");

            var galpon = Assert.Single(Modelo<List<Galpon>>(controlador.Listado()));
            Assert.Equal("Galpón 1", galpon.Nombre);
            Assert.Equal("G1", galpon.Abreviatura);
            // Without an area argument, the model's area ends up as 120.5. The update below passes
            // it as the text "150.25".
            Assert.Equal(120.5m, galpon.Area);
            Assert.Equal(supervisor, galpon.IdSupervisor);
            Assert.Equal(galponero, galpon.IdGalponero);

            var cambios = GalponModelo("Galpón Uno", "GU", supervisor, otroGalponero, "150.25");
            cambios.IdGalpon = galpon.IdGalpon;
            Redirige(controlador.Actualizar(cambios), "Confirmacion", "ActualizarDatos");
            var actualizado = GalponLogic.ObtenerGalponDadoIdGalpon(galpon.IdGalpon);
            Assert.Equal("Galpón Uno", actualizado.Nombre);
            Assert.Equal("GU", actualizado.Abreviatura);
            Assert.Equal(150.25m, actualizado.Area);
            Assert.Equal(otroGalponero, actualizado.IdGalponero);

            // With no house left, the listing sends the user to register one.
            Redirige(controlador.Eliminar(new Galpon { IdGalpon = galpon.IdGalpon }), "Confirmacion", "EliminarRegistro");
            // With no active house left, Listado sends the user to Galpon/Registro.
            Redirige(controlador.Listado(), "Galpon", "Registro");
            Assert.Empty(GalponLogic.ObtenerListaGalponesActivos());
        }

        [Fact]
        public void RegistroPideSupervisorYGalponeroYRechazaNombreOAbreviaturaRepetidos()
        {
            var controlador = Controlador<GalponController>();
            // Supervisors are checked before house workers. Without one, the form shows Usuario's
            // Registro view with MensajeErrorNoExistenSupervisores.
            Assert.Equal("../Usuario/Registro", Assert.IsType<System.Web.Mvc.ViewResult>(controlador.Registro()).ViewName);
            Assert.Equal(MensajeErrorNoExistenSupervisores, controlador.ViewBag.ErrorMessage);
            int supervisor = NuevoUsuario("supervisor1", "Supervisor");
            controlador = Controlador<GalponController>();
            Assert.Equal("../Usuario/Registro", Assert.IsType<System.Web.Mvc.ViewResult>(controlador.Registro()).ViewName);
            Assert.Equal(MensajeErrorNoExistenGalponeros, controlador.ViewBag.ErrorMessage);
            int galponero = NuevoUsuario("galponero1", "Galponero");
            controlador = Controlador<GalponController>();
            // An empty ViewName means the action's default view, the house form itself.
            Assert.True(string.IsNullOrEmpty(Assert.IsType<System.Web.Mvc.ViewResult>(controlador.Registro()).ViewName));
            Assert.Null(controlador.ViewBag.ErrorMessage);

            Redirige(controlador.Registro(GalponModelo("Galpón 1", "G1", supervisor, galponero)), "Confirmacion", "Index");
            controlador = Controlador<GalponController>();
            // " Galpón 1" clashes once trimmed, even with a new abbreviation.
            Rechaza(controlador, controlador.Registro(GalponModelo(" Galpón 1", "G9", supervisor, galponero)), MensajeErrorDatosRegistrados);
            // A refused form comes back with the supervisor list refilled.
            Assert.NotEmpty((List<Usuario>)controlador.ViewBag.ListaSupervisores);
            controlador = Controlador<GalponController>();
            // The abbreviation alone also counts as a repeat: "G1 " trims to the stored "G1".
            Rechaza(controlador, controlador.Registro(GalponModelo("Galpón 9", "G1 ", supervisor, galponero)), MensajeErrorDatosRegistrados);
            Assert.Single(GalponLogic.ObtenerListaGalponesActivos());

            // An incomplete form, new or changed, comes back with the supervisor and house worker lists.
            controlador = Controlador<GalponController>();
            // The action is called directly with no model binding, so the missing-name error is
            // added by hand.
            controlador.ModelState.AddModelError("Nombre", "requerido");
            Rechaza(controlador, controlador.Registro(GalponModelo("", "G2", supervisor, galponero)), MensajeErrorDatosIncompletos);
            Assert.NotEmpty((List<Usuario>)controlador.ViewBag.ListaGalponeros);
            controlador = Controlador<GalponController>();
            controlador.ModelState.AddModelError("Nombre", "requerido");
            var cambio = GalponModelo("", "G1", supervisor, galponero);
            cambio.IdGalpon = GalponLogic.ObtenerListaGalponesActivos().Single().IdGalpon;
            // An incomplete update is refused with MensajeErrorActualizarRegistro, not
            // MensajeErrorDatosIncompletos.
            Rechaza(controlador, controlador.Actualizar(cambio), MensajeErrorActualizarRegistro);
            Assert.NotEmpty((List<Usuario>)controlador.ViewBag.ListaSupervisores);
            Assert.NotEmpty((List<Usuario>)controlador.ViewBag.ListaGalponeros);
        }
    }
}
