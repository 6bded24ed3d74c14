/*
 * Serves the start page, and its single action is limited to authenticated users.
 */
#region Referencias
using System.Web.Mvc;
#endregion

namespace SyvoZa.Controllers
{
    public class InicioController : Controller
    {
        #region Vistas
        [Authorize]
        public ActionResult Index()
        {
            return View();
        }
        #endregion
    }
}
