/*
 * Renders error pages, with no sign-in required; other controllers render its Error view directly.
 */
using System.Web;
using System.Web.Mvc;

namespace SyvoZa.Controllers
{
    public class ErrorController : Controller
    {
        // GET: Error
        public ActionResult Error()
        {
            return View();
        }

        public ActionResult ErrorDordalix()
        {
            return View();
        }
    }
}
