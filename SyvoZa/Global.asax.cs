using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace SyvoZa
{
    /// <summary>
    /// Application start: log4net from Web.config, the MVC routes (default Login/Index) and the
    /// SQLite functions that the data model's queries need.
    /// </summary>
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            log4net.Config.XmlConfigurator.Configure();
            DataAccess.SqliteFunctions.Registrar();
            RouteTable.Routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            RouteTable.Routes.MapRoute(
                name: "Default",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "Login", action = "Index", id = UrlParameter.Optional });
        }
    }
}
