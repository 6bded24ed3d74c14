namespace SyvoZa.ServiceDordalixReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceDordalixReference.IServiceDordalix")]
    public interface IServiceDordalix {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceDordalix/InsertarRegistroDordalix", ReplyAction="http://tempuri.org/IServiceDordalix/InsertarRegistroDordalixResponse")]
        bool InsertarRegistroDordalix(string codemp, string tiporg, string numdoc, string codart, int numren, string tipdoc, string codalm, string coduni, decimal cantot, decimal cosuni, decimal costot, decimal totven, string codcli, string codven, string codusu, string codmon, string codcen, string ordenproduccion, int numite, string nomart, decimal cantid, decimal preuni, decimal totren, string codiva, int valcot, decimal totext, string fecha);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceDordalix/InsertarRegistroDordalix", ReplyAction="http://tempuri.org/IServiceDordalix/InsertarRegistroDordalixResponse")]
        System.Threading.Tasks.Task<bool> InsertarRegistroDordalixAsync(string codemp, string tiporg, string numdoc, string codart, int numren, string tipdoc, string codalm, string coduni, decimal cantot, decimal cosuni, decimal costot, decimal totven, string codcli, string codven, string codusu, string codmon, string codcen, string ordenproduccion, int numite, string nomart, decimal cantid, decimal preuni, decimal totren, string codiva, int valcot, decimal totext, string fecha);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceDordalix/ActualizarRegistroDordalix", ReplyAction="http://tempuri.org/IServiceDordalix/ActualizarRegistroDordalixResponse")]
        bool ActualizarRegistroDordalix(string numeroDocumento, string tipoDato, decimal valor);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceDordalix/ActualizarRegistroDordalix", ReplyAction="http://tempuri.org/IServiceDordalix/ActualizarRegistroDordalixResponse")]
        System.Threading.Tasks.Task<bool> ActualizarRegistroDordalixAsync(string numeroDocumento, string tipoDato, decimal valor);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceDordalix/ObtenerRegistrosDordalix", ReplyAction="http://tempuri.org/IServiceDordalix/ObtenerRegistrosDordalixResponse")]
        string ObtenerRegistrosDordalix();
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceDordalix/ObtenerRegistrosDordalix", ReplyAction="http://tempuri.org/IServiceDordalix/ObtenerRegistrosDordalixResponse")]
        System.Threading.Tasks.Task<string> ObtenerRegistrosDordalixAsync();
    }
}
