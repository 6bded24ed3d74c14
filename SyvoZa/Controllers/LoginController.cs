/*
 * Handles sign-in and sign-out with forms authentication. Index shows the login form unless the
 * request is already authenticated. Login checks the posted credentials through LoginLogic, then
 * stores the lowercased username and role in session, sets the auth cookie and redirects to
 * Inicio. Logout abandons the session and signs out.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using SyvoZa.BusinessLogic.Logic;
using SyvoZa.DataAccess.Models;
using SyvoZa.Utils;
using WebResource;

namespace SyvoZa.Controllers
{
    public class LoginController : Controller
    {
        public ActionResult Index()
        {
            return Request.IsAuthenticated ? RedirectToAction("Index", "Inicio") : View();
        }

        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult Login(LoginModel modelo)
        {
            // Blank credentials are rejected here even when model validation passes, so LoginLogic
            // never receives them.
            if(!ModelState.IsValid || string.IsNullOrEmpty(modelo.Username) 
                || string.IsNullOrEmpty(modelo.Password))
            {
                ViewBag.ErrorMessage = Resource.MensajeErrorDatosIncompletos;
                return View("Index");
            }
            try
            {
                
                if(LoginLogic.ValidarLogin(modelo))
                {
                    var rol = RolLogic.ObtenerRolDadoUsername(modelo.Username);
                    Session.Add("Nombre", modelo.Username.ToLower());
                    Session.Add("Rol", rol.ToLower());                  
                    // Passing false makes the cookie non-persistent, so it lasts only for the
                    // browser session.
                    FormsAuthentication.SetAuthCookie(modelo.Username, false);
                    return RedirectToAction("Index","Inicio");
                }
                ViewBag.ErrorMessage = Resource.MensajeErrorDatosIncorrectos;
                return View("Index");
            }
            catch (Exception ex)
            {
                // An exception from validation, role lookup or session writes is logged with its
                // full text, and the error view is shown.
                Log4NetLogger.Error(
                    "Se produjo una excepción en la aplicación >> Controlador: Login >> Método: Login >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

        public ActionResult Logout()
        {
            HttpContext.Response.Cookies.Clear();
            if (HttpContext.Session != null)
                HttpContext.Session.Abandon();
            FormsAuthentication.SignOut();
            return RedirectToAction("Index", "Login");
        }
    }
}
