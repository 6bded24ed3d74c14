using System.Web.Mvc;
using SyvoZa.Controllers;
using SyvoZa.DataAccess.Models;
using Xunit;

namespace SyvoZa.Tests
{
    public class LoginTests : Prueba
    {
        [Fact]
        public void IngresoConClaveCorrectaRedirigeAInicioYGuardaNombreYRol()
        {
            var controlador = Controlador<LoginController>(null);
            var resultado = controlador.Login(new LoginModel { Username = "admin", Password = "admin123" });

            var redireccion = Assert.IsType<RedirectToRouteResult>(resultado);
            Assert.Equal("Inicio", redireccion.RouteValues["controller"]);
            Assert.Equal("admin", controlador.Session["Nombre"]);
            Assert.Equal("administrador", controlador.Session["Rol"]);

            var salida = Assert.IsType<RedirectToRouteResult>(controlador.Logout());
            Assert.Equal("Login", salida.RouteValues["controller"]);
            Assert.Null(controlador.Session["Nombre"]);
        }

        [Fact]
        public void IngresoConClaveIncorrectaMuestraMensaje()
        {
            var controlador = Controlador<LoginController>(null);
            var resultado = Assert.IsType<ViewResult>(controlador.Login(new LoginModel { Username = "admin", Password = "otra" }));
            Assert.Equal("Index", resultado.ViewName);
            Assert.Equal(WebResource.Resource.MensajeErrorDatosIncorrectos, controlador.ViewBag.ErrorMessage);
        }
    }
}
