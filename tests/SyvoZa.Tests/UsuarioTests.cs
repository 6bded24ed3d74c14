/*
 * Drives UsuarioController and LoginController through Controlador and checks the results through
 * UsuarioLogic, LoginLogic and the EF context. The first test takes one user through registration,
 * listing, update, password change, login and deletion. The others check that a repeated user name
 * is refused and that disabled, deleted or incomplete logins leave the session empty. Each test
 * starts from a database where only the admin account (password admin123) exists.
 */
using System.Collections.Generic;
using System.Linq;
using SyvoZa.BusinessLogic.Logic;
using SyvoZa.Controllers;
using SyvoZa.DataAccess;
using SyvoZa.DataAccess.Models;
using Xunit;
using static WebResource.Resource;

namespace SyvoZa.Tests
{
    public class UsuarioTests : PruebaAltas
    {
        /// <summary>
        /// Checks the credentials through LoginLogic directly, without a controller or session.
        /// </summary>
        private static bool Ingresa(string usuario, string clave) => LoginLogic.ValidarLogin(new LoginModel { Username = usuario, Password = clave });

        [Fact]
        public void RegistroListadoActualizacionCambioDeClaveYEliminacionDeUsuario()
        {
            var controlador = Controlador<UsuarioController>();
            // Spaces are left around the user name, the name and the identification so the later
            // asserts can show that registration trims them.
            var registro = NuevoUsuarioModelo(" ana ", "Administrador", "clave1");
            registro.Nombre = " Ana Pérez ";
            registro.Identificacion = " 0911111111 ";
            Redirige(controlador.Registro(registro), "Confirmacion", "Index");

            var listado = Modelo<List<Usuario>>(controlador.Listado());
            // The listing holds the admin account plus the new user.
            Assert.Equal(2, listado.Count);
            var ana = Assert.Single(listado, u => u.Username == "ana");
            Assert.Equal("Ana Pérez", ana.Nombre);
            Assert.Equal("0911111111", ana.Identificacion);
            Assert.True(Ingresa("ana", "clave1"));

            // Update keeps the user name and stores the password it is given.
            var cambios = new Usuario { IdUsuario = ana.IdUsuario, IdRol = ana.IdRol, Nombre = "Ana María Pérez ", Email = " ana.perez@granja.ec", Password = "clave2", Username = "otra" };
            Redirige(controlador.Actualizar(cambios), "Confirmacion", "ActualizarDatos");
            var actualizada = UsuarioLogic.ObtenerUsuarioDadoIdUsuario(ana.IdUsuario);
            Assert.Equal("Ana María Pérez", actualizada.Nombre);
            Assert.Equal("ana.perez@granja.ec", actualizada.Email);
            // The "otra" sent as Username is ignored, so the account can still log in as "ana".
            Assert.Equal("ana", actualizada.Username);
            Assert.True(Ingresa("ana", "clave2"));

            Redirige(controlador.CambiarPassword(new Usuario { IdUsuario = ana.IdUsuario, Password = "nueva3" }), "Confirmacion", "ActualizarDatos");
            // The new password replaces the old one, so "clave2" now fails.
            Assert.False(Ingresa("ana", "clave2"));
            // A null user gives an anonymous controller, as a visitor to the login page would be.
            var ingreso = Controlador<LoginController>(null);
            Redirige(ingreso.Login(new LoginModel { Username = "ana", Password = "nueva3" }), "Inicio", "Index");
            // Login fills the session; the role reads as "administrador" although the user was
            // registered with the catalogue name "Administrador".
            Assert.Equal("administrador", ingreso.Session["Rol"]);

            Redirige(controlador.Eliminar(new Usuario { IdUsuario = ana.IdUsuario }), "Confirmacion", "EliminarRegistro");
            Assert.DoesNotContain(Modelo<List<Usuario>>(controlador.Listado()), u => u.Username == "ana");
        }

        [Fact]
        public void RegistroRechazaNombreDeUsuarioRepetido()
        {
            var controlador = Controlador<UsuarioController>();
            // " admin " is trimmed to an existing user name, so the form is refused with the
            // already-registered message.
            Rechaza(controlador, controlador.Registro(NuevoUsuarioModelo(" admin ", "Supervisor", "otra")), MensajeErrorDatosRegistrados);
            Assert.Single(UsuarioLogic.ObtenerListaUsuariosActivos());
            // The refused form did not change the admin account's password.
            Assert.True(Ingresa("admin", "admin123"));
        }

        [Fact]
        public void IngresoRechazaUsuarioDeshabilitadoOEliminadoYCampoVacio()
        {
            // NuevoUsuario returns the new id; both users get the password clave123, as the next
            // asserts show.
            int luis = NuevoUsuario("luis", "Administrador"), marta = NuevoUsuario("marta", "Administrador");
            Assert.True(Ingresa("luis", "clave123"));
            Assert.True(Ingresa("marta", "clave123"));
            // The flag is cleared straight through the EF context, because these tests make no
            // controller call that disables a user.
            using (var db = new QuataNoEntities())
            {
                db.Usuario.Single(u => u.IdUsuario == luis).Habilitado = false;
                db.SaveChanges();
            }
            Redirige(Controlador<UsuarioController>().Eliminar(new Usuario { IdUsuario = marta }), "Confirmacion", "EliminarRegistro");

            // A disabled user and a deleted user get the same message as a wrong password, while
            // an empty user name or password gets the incomplete-data message.
            foreach (var (usuario, clave, mensaje) in new[]
            {
                ("luis", "clave123", MensajeErrorDatosIncorrectos),
                ("marta", "clave123", MensajeErrorDatosIncorrectos),
                ("admin", "", MensajeErrorDatosIncompletos),
                ("", "admin123", MensajeErrorDatosIncompletos)
            })
            {
                // A fresh anonymous controller per case keeps one case's session from affecting
                // the next.
                var controlador = Controlador<LoginController>(null);
                var resultado = Assert.IsType<System.Web.Mvc.ViewResult>(controlador.Login(new LoginModel { Username = usuario, Password = clave }));
                Assert.Equal("Index", resultado.ViewName);
                Assert.Equal(mensaje, controlador.ViewBag.ErrorMessage);
                Assert.Null(controlador.Session["Nombre"]);
            }
        }
    }
}
