/*
 * Calls the accounting service over WCF. The channel interface joins the service contract with the
 * client-channel members. Each client method hands its arguments unchanged to the channel that
 * ClientBase opens from the configured endpoint, and returns the reply as it comes.
 */
namespace SyvoZa.ServiceDordalixReference {
    
    /// <summary>
    /// Channel and client of the accounting service; the endpoint (address, binding and contract
    /// ServiceDordalixReference.IServiceDordalix) comes from system.serviceModel/client in Web.config.
    /// </summary>
    public interface IServiceDordalixChannel : SyvoZa.ServiceDordalixReference.IServiceDordalix, System.ServiceModel.IClientChannel {
    }
    
    public partial class ServiceDordalixClient : System.ServiceModel.ClientBase<SyvoZa.ServiceDordalixReference.IServiceDordalix>, SyvoZa.ServiceDordalixReference.IServiceDordalix {
        
        /// <summary>
        /// With no arguments, ClientBase looks for the one endpoint for this contract in
        /// configuration and throws if it finds none or more than one.
        /// </summary>
        public ServiceDordalixClient() {
        }
        
        /// <summary>
        /// Sends one document line; the 27 arguments go out in this order, and a true or false
        /// reply is returned as is. A call that outlasts the binding's send timeout throws instead
        /// of returning.
        /// </summary>
        public bool InsertarRegistroDordalix(string codemp, string tiporg, string numdoc, string codart, int numren, string tipdoc, string codalm, string coduni, decimal cantot, decimal cosuni, decimal costot, decimal totven, string codcli, string codven, string codusu, string codmon, string codcen, string ordenproduccion, int numite, string nomart, decimal cantid, decimal preuni, decimal totren, string codiva, int valcot, decimal totext, string fecha) {
            return base.Channel.InsertarRegistroDordalix(codemp, tiporg, numdoc, codart, numren, tipdoc, codalm, coduni, cantot, cosuni, costot, totven, codcli, codven, codusu, codmon, codcen, ordenproduccion, numite, nomart, cantid, preuni, totren, codiva, valcot, totext, fecha);
        }
        
        /// <summary>
        /// Task form of the call above, with the same arguments in the same order.
        /// </summary>
        public System.Threading.Tasks.Task<bool> InsertarRegistroDordalixAsync(string codemp, string tiporg, string numdoc, string codart, int numren, string tipdoc, string codalm, string coduni, decimal cantot, decimal cosuni, decimal costot, decimal totven, string codcli, string codven, string codusu, string codmon, string codcen, string ordenproduccion, int numite, string nomart, decimal cantid, decimal preuni, decimal totren, string codiva, int valcot, decimal totext, string fecha) {
            return base.Channel.InsertarRegistroDordalixAsync(codemp, tiporg, numdoc, codart, numren, tipdoc, codalm, coduni, cantot, cosuni, costot, totven, codcli, codven, codusu, codmon, codcen, ordenproduccion, numite, nomart, cantid, preuni, totren, codiva, valcot, totext, fecha);
        }
        
        /// <summary>
        /// Changes a stored document: tipoDato picks its lines, as MOR or EBA in the tests, and
        /// valor is the new amount.
        /// </summary>
        public bool ActualizarRegistroDordalix(string numeroDocumento, string tipoDato, decimal valor) {
            return base.Channel.ActualizarRegistroDordalix(numeroDocumento, tipoDato, valor);
        }
        
        public System.Threading.Tasks.Task<bool> ActualizarRegistroDordalixAsync(string numeroDocumento, string tipoDato, decimal valor) {
            return base.Channel.ActualizarRegistroDordalixAsync(numeroDocumento, tipoDato, valor);
        }
        
        /// <summary>
        /// Takes no arguments and returns the reply text as received.
        /// </summary>
        public string ObtenerRegistrosDordalix() {
            return base.Channel.ObtenerRegistrosDordalix();
        }
        
        public System.Threading.Tasks.Task<string> ObtenerRegistrosDordalixAsync() {
            return base.Channel.ObtenerRegistrosDordalixAsync();
        }
    }
}
