/*
 * Serves the confirmation pages that the other controllers redirect to after a successful save,
 * update or delete, each action only rendering its view of the same name for signed-in users.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace SyvoZa.Controllers
{
    public class ConfirmacionController : Controller
    {
        // GET: Confirmacion
        [Authorize]
        public ActionResult Index()
        {
            return View();
        }

        [Authorize]
        public ActionResult FinalizarLote()
        {
            return View();
        }

        [Authorize]
        public ActionResult ActualizarRegistroDiario()
        {
            return View();
        }

        [Authorize]
        public ActionResult ActualizarDatos()
        {
            return View();
        }

        [Authorize]
        public ActionResult EliminarRegistro()
        {
            return View();
        }
    }
}
