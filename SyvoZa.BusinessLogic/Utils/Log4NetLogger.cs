using log4net;

namespace SyvoZa.Utils
{
    /// <summary>
    /// Application log written through log4net; the appenders are configured in the log4net
    /// section of Web.config.
    /// </summary>
    public static class Log4NetLogger
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(Log4NetLogger));

        public static void Error(string mensaje)
        {
            Logger.Error(mensaje);
        }

        public static void Info(string mensaje)
        {
            Logger.Info(mensaje);
        }
    }
}
