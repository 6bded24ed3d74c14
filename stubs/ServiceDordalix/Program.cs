// Stand-in for the accounting system's (Dordalix) web service.
// Written from the calls the project makes (see the client contract in
// SyvoZa/ServiceDordalixReference); it is not the
// real service. It keeps its lines in memory while it runs.
//
// Usage: mono ServiceDordalix.exe [port]   (default port 8090)
// Serves SOAP 1.1 (BasicHttpBinding) at http://127.0.0.1:{port}/ServiceDordalix.svc
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;

namespace ServiceDordalix
{
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IServiceDordalix
    {
        [OperationContract(Action = "http://tempuri.org/IServiceDordalix/InsertarRegistroDordalix",
            ReplyAction = "http://tempuri.org/IServiceDordalix/InsertarRegistroDordalixResponse")]
        bool InsertarRegistroDordalix(string codemp, string tiporg, string numdoc, string codart, int numren, string tipdoc, string codalm, string coduni, decimal cantot, decimal cosuni, decimal costot, decimal totven, string codcli, string codven, string codusu, string codmon, string codcen, string ordenproduccion, int numite, string nomart, decimal cantid, decimal preuni, decimal totren, string codiva, int valcot, decimal totext, string fecha);

        [OperationContract(Action = "http://tempuri.org/IServiceDordalix/ActualizarRegistroDordalix",
            ReplyAction = "http://tempuri.org/IServiceDordalix/ActualizarRegistroDordalixResponse")]
        bool ActualizarRegistroDordalix(string numeroDocumento, string tipoDato, decimal valor);

        [OperationContract(Action = "http://tempuri.org/IServiceDordalix/ObtenerRegistrosDordalix",
            ReplyAction = "http://tempuri.org/IServiceDordalix/ObtenerRegistrosDordalixResponse")]
        string ObtenerRegistrosDordalix();
    }

    /// <summary>One stored line of an accounting document, with every field the caller sends.</summary>
    public class Linea
    {
        public string Codemp, Tiporg, Numdoc, Codart, Tipdoc, Codalm, Coduni, Codcli, Codven, Codusu,
            Codmon, Codcen, OrdenProduccion, Nomart, Codiva, Fecha;
        public int Numren, Numite, Valcot;
        public decimal Cantot, Cosuni, Costot, Totven, Cantid, Preuni, Totren, Totext;
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class ServicioDordalix : IServiceDordalix
    {
        private readonly List<Linea> lineas = new List<Linea>();
        private readonly object bloqueo = new object();

        public bool InsertarRegistroDordalix(string codemp, string tiporg, string numdoc, string codart, int numren, string tipdoc, string codalm, string coduni, decimal cantot, decimal cosuni, decimal costot, decimal totven, string codcli, string codven, string codusu, string codmon, string codcen, string ordenproduccion, int numite, string nomart, decimal cantid, decimal preuni, decimal totren, string codiva, int valcot, decimal totext, string fecha)
        {
            bool ok;
            lock (bloqueo)
            {
                ok = !string.IsNullOrEmpty(numdoc)
                     && !lineas.Any(l => l.Numdoc == numdoc && l.Tiporg == tiporg && l.Numren == numren);
                if (ok)
                    lineas.Add(new Linea
                    {
                        Codemp = codemp, Tiporg = tiporg, Numdoc = numdoc, Codart = codart, Numren = numren,
                        Tipdoc = tipdoc, Codalm = codalm, Coduni = coduni, Cantot = cantot, Cosuni = cosuni,
                        Costot = costot, Totven = totven, Codcli = codcli, Codven = codven, Codusu = codusu,
                        Codmon = codmon, Codcen = codcen, OrdenProduccion = ordenproduccion, Numite = numite,
                        Nomart = nomart, Cantid = cantid, Preuni = preuni, Totren = totren, Codiva = codiva,
                        Valcot = valcot, Totext = totext, Fecha = fecha
                    });
            }
            Log($"InsertarRegistroDordalix numdoc={numdoc} tiporg={tiporg} numren={numren} codart={codart} cantot={cantot} -> {ok}");
            return ok;
        }

        public bool ActualizarRegistroDordalix(string numeroDocumento, string tipoDato, decimal valor)
        {
            int n;
            lock (bloqueo)
            {
                var afectadas = lineas.Where(l => l.Numdoc == numeroDocumento && l.Tiporg == tipoDato).ToList();
                foreach (var l in afectadas) { l.Cantot = valor; l.Cantid = valor; }
                n = afectadas.Count;
            }
            Log($"ActualizarRegistroDordalix numdoc={numeroDocumento} tipoDato={tipoDato} valor={valor} lineas={n} -> {n > 0}");
            return n > 0;
        }

        public string ObtenerRegistrosDordalix()
        {
            string r;
            lock (bloqueo)
                r = lineas.Select(l => l.Numdoc).Distinct().Count().ToString(CultureInfo.InvariantCulture);
            Log($"ObtenerRegistrosDordalix -> {r}");
            return r;
        }

        internal static void Log(string mensaje)
        {
            Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {mensaje}");
            Console.Out.Flush();
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8090;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: ServiceDordalix.exe [port]");
                return 2;
            }
            var address = new Uri($"http://127.0.0.1:{port}/ServiceDordalix.svc");
            var host = new ServiceHost(new ServicioDordalix(), address);
            host.AddServiceEndpoint(typeof(IServiceDordalix), new BasicHttpBinding(), "");
            host.Open();
            Console.WriteLine($"ServiceDordalix listening at {address}");
            Console.Out.Flush();
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
