/*
 * Gives each xUnit test its own SQLite database and an MVC setting in which controllers run
 * without a web server. The static constructor points System.Web at the test folder, keeps the
 * configuration system it finds, calls SqliteFunctions.Registrar and loads log4net settings once
 * per run. Each instance (xUnit builds one per test) creates a temporary folder, points
 * DataDirectory at it, runs the schema script there, sets HttpContext.Current and then puts the
 * kept configuration back. Dispose undoes these steps. Controlador builds controllers on fake
 * context classes that answer only the members overridden below.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SQLite;
using System.Reflection;
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using SyvoZa.DataAccess;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyvoZa.Tests
{
    /// <summary>
    /// Base of every test: a fresh SQLite database made from the project's schema script
    /// (QuataNo.sql) under a new data directory, and controllers joined to a plain fake HttpContext.
    /// </summary>
    public abstract class Prueba : IDisposable
    {
        static Prueba()
        {
            // System.Web reads its configuration as a hosted application would: Web.config in this folder.
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            // Mono's System.Web replaces the configuration system when it is first used; the code
            // outside System.Web (EF, settings, WCF) keeps reading this assembly's config file.
            configuracion = sistema.GetValue(null);
            // Runs once per test run, before any instance constructor creates or opens a database.
            SqliteFunctions.Registrar();
            log4net.Config.XmlConfigurator.Configure();
        }

        private static readonly FieldInfo sistema = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
        private static readonly object configuracion;

        /// <summary>
        /// A new GUID per instance gives every test its own folder, so no test sees rows left by
        /// another.
        /// </summary>
        private readonly string directorio = Path.Combine(Path.GetTempPath(), "syvoza-" + Guid.NewGuid().ToString("N"));

        protected Prueba()
        {
            Directory.CreateDirectory(directorio);
            // Connection strings that use |DataDirectory| resolve to this folder, which makes the
            // data layer open the database created below.
            AppDomain.CurrentDomain.SetData("DataDirectory", directorio);
            // Opening the connection creates the empty file, and the script then builds the schema
            // in it.
            using (var conexion = new SQLiteConnection("data source=" + Path.Combine(directorio, "QuataNo.sqlite")))
            {
                conexion.Open();
                // The whole script runs as one command text, so it must be valid as a single batch
                // of statements.
                using (var comando = new SQLiteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QuataNo.sql")), conexion))
                {
                    comando.ExecuteNonQuery();
                }
            }
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            // Creating the HttpContext above can let System.Web swap the configuration system
            // again, so the value kept by the static constructor is written back after it.
            sistema.SetValue(null, configuracion);
        }

        public void Dispose()
        {
            HttpContext.Current = null;
            // Pooled connections can keep the database file open, so the pools are cleared before
            // the folder is deleted.
            SQLiteConnection.ClearAllPools();
            // A file that is still locked leaves the folder behind instead of failing a test that
            // has already finished.
            try { Directory.Delete(directorio, true); } catch (IOException) { }
        }

        /// <summary>The controller as a request of the given user (null: anonymous) would find it.</summary>
        protected static T Controlador<T>(string usuario = "admin", string rol = "administrador") where T : Controller, new()
        {
            var controlador = new T();
            var contexto = new ContextoFalso(usuario);
            // An anonymous controller gets an empty session, so Session["Nombre"] and
            // Session["Rol"] read as null.
            if (usuario != null)
            {
                contexto.Session["Nombre"] = usuario;
                contexto.Session["Rol"] = rol;
            }
            controlador.ControllerContext = new ControllerContext(contexto, new RouteData(), controlador);
            // The route collection is empty, so URL generation has no application routes to match.
            controlador.Url = new UrlHelper(new RequestContext(contexto, new RouteData()), new RouteCollection());
            return controlador;
        }

        /// <summary>
        /// Any HttpContextBase member not overridden here keeps the base behaviour and throws
        /// NotImplementedException, so controller code that reaches one fails the test.
        /// </summary>
        private class ContextoFalso : HttpContextBase
        {
            private readonly IPrincipal usuario;
            private readonly SesionFalsa sesion = new SesionFalsa();
            private readonly PeticionFalsa peticion;
            private readonly RespuestaFalsa respuesta = new RespuestaFalsa();
            private readonly ServidorFalso servidor = new ServidorFalso();
            private readonly Dictionary<object, object> elementos = new Dictionary<object, object>();

            public ContextoFalso(string nombre)
            {
                // A null name becomes an empty identity, and the request then reports
                // IsAuthenticated as false.
                usuario = new GenericPrincipal(new GenericIdentity(nombre ?? ""), new string[0]);
                peticion = new PeticionFalsa(nombre != null);
            }

            /// <summary>
            /// The setter discards its value, so the user fixed at construction cannot be replaced.
            /// </summary>
            public override IPrincipal User { get { return usuario; } set { } }
            public override HttpSessionStateBase Session { get { return sesion; } }
            public override HttpRequestBase Request { get { return peticion; } }
            public override HttpResponseBase Response { get { return respuesta; } }
            public override HttpServerUtilityBase Server { get { return servidor; } }
            public override System.Collections.IDictionary Items { get { return elementos; } }
        }

        private class SesionFalsa : HttpSessionStateBase
        {
            private readonly Dictionary<string, object> valores = new Dictionary<string, object>();
            /// <summary>
            /// A missing key returns null instead of throwing, the same result the tests check
            /// after a failed login.
            /// </summary>
            public override object this[string name] { get { object v; return valores.TryGetValue(name, out v) ? v : null; } set { valores[name] = value; } }
            public override void Add(string name, object value) { valores[name] = value; }
            public override void Abandon() { valores.Clear(); }
        }

        private class PeticionFalsa : HttpRequestBase
        {
            private readonly bool autenticado;
            public PeticionFalsa(bool autenticado) { this.autenticado = autenticado; }
            public override bool IsAuthenticated { get { return autenticado; } }
            /// <summary>
            /// Every request reports POST, whatever action is called.
            /// </summary>
            public override string HttpMethod { get { return "POST"; } }
            /// <summary>
            /// This getter and the collection getters below return a new empty collection on each
            /// call, so anything written to one is lost.
            /// </summary>
            public override System.Collections.Specialized.NameValueCollection Headers { get { return new System.Collections.Specialized.NameValueCollection(); } }
            public override System.Collections.Specialized.NameValueCollection Form { get { return new System.Collections.Specialized.NameValueCollection(); } }
            public override System.Collections.Specialized.NameValueCollection QueryString { get { return new System.Collections.Specialized.NameValueCollection(); } }
            public override string ApplicationPath { get { return "/"; } }
            public override string AppRelativeCurrentExecutionFilePath { get { return "~/"; } }
            public override string PathInfo { get { return ""; } }
            public override System.Collections.Specialized.NameValueCollection ServerVariables { get { return new System.Collections.Specialized.NameValueCollection(); } }
        }

        private class RespuestaFalsa : HttpResponseBase
        {
            private readonly HttpCookieCollection galletas = new HttpCookieCollection();
            public override HttpCookieCollection Cookies { get { return galletas; } }
            /// <summary>
            /// URLs pass through unchanged, with no cookieless session segment added.
            /// </summary>
            public override string ApplyAppPathModifier(string virtualPath) { return virtualPath; }
        }

        private class ServidorFalso : HttpServerUtilityBase
        {
            /// <summary>
            /// For example, "~/App_Data/x" loses its leading '~' and '/' and maps to
            /// BaseDirectory\App_Data\x.
            /// </summary>
            public override string MapPath(string path) { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path.TrimStart('~', '/')); }
        }
    }
}
