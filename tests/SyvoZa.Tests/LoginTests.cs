using System.Linq;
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

        /// <summary>What MVC answers an anonymous POST for the action: null when no action of that name can be asked for.</summary>
        private static ActionResult SinSesion<T>(string accion) where T : Controller, new()
        {
            var contexto = Controlador<T>(null).ControllerContext;
            var descriptor = new ReflectedControllerDescriptor(typeof(T)).FindAction(contexto, accion);
            if (descriptor == null) return null;
            var autorizacion = new AuthorizationContext(contexto, descriptor);
            foreach (var filtro in FilterProviders.Providers.GetFilters(contexto, descriptor).Select(f => f.Instance).OfType<IAuthorizationFilter>())
            {
                filtro.OnAuthorization(autorizacion);
                if (autorizacion.Result != null) break;
            }
            return autorizacion.Result ?? new EmptyResult();
        }

        [Fact]
        public void SinSesionNoSeEntreganRegistrosDeLotesNiSePuedenPedirLasLineasContables()
        {
            Assert.IsType<HttpUnauthorizedResult>(SinSesion<DordalixController>("ObtenerDatosDordalix"));
            Assert.IsType<HttpUnauthorizedResult>(SinSesion<LoteController>("BuscarRegistroDiario"));
            Assert.IsType<HttpUnauthorizedResult>(SinSesion<LoteController>("ExportarExcelRegistroDiario"));
            Assert.Null(SinSesion<DordalixController>("InsertarRegistroLocalDatosDordalixFaltante"));
            Assert.IsType<HttpUnauthorizedResult>(SinSesion<DordalixController>("ActualizarRegistroDordalix"));
            Assert.Null(SinSesion<LoteController>("InsertarRegistroLocalDatosDordalix"));
            Assert.Null(SinSesion<LoteController>("ActualizarRegistroLocalDatosDordalix"));
        }
    }
}
