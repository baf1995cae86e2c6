/*
 * Describes the WCF contract of the remote service that KBpPceva calls through its channel. Each
 * operation names an explicit request and reply action under the contract namespace, and these
 * must match what the server expects. Array payloads travel as object[]. Most operations register
 * object[] as a known type so that object-typed values can carry arrays through serialization.
 */
namespace KBpPcevaBD.ServiceReference
{
    using System;
    using System.CodeDom.Compiler;
    using System.ServiceModel;

    /// <summary>
    /// SessionMode.Required demands a binding that supports sessions, so each channel is one
    /// session. ConfigurationName, not the interface name, is the contract name that an endpoint in
    /// configuration must reference.
    /// </summary>
    [ServiceContract(SessionMode=SessionMode.Required, Namespace="http://kactus", ConfigurationName="ServiceReference.IKBpPcevaWCF"), GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public interface IAppServerService
    {
        /// <summary>
        /// Action and ReplyAction name the server operation under IKBpPcevaWCF, so renaming a
        /// method here does not change which server operation is called.
        /// </summary>
        [OperationContract(Action="http://kactus/IKBpPcevaWCF/ActualizarSalidas", ReplyAction="http://kactus/IKBpPcevaWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        /// <summary>
        /// ServiceKnownType lets object-typed values such as Delta and OwnerData hold object arrays
        /// when serialized.
        /// </summary>
        [OperationContract(Action="http://kactus/IKBpPcevaWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKBpPcevaWCF/AS_ApplyUpdatesResponse"), ServiceKnownType(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        [OperationContract(Action="http://kactus/IKBpPcevaWCF/AS_DataRequest", ReplyAction="http://kactus/IKBpPcevaWCF/AS_DataRequestResponse"), ServiceKnownType(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        [OperationContract(Action="http://kactus/IKBpPcevaWCF/AS_Execute", ReplyAction="http://kactus/IKBpPcevaWCF/AS_ExecuteResponse"), ServiceKnownType(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        [OperationContract(Action="http://kactus/IKBpPcevaWCF/AS_GetParams", ReplyAction="http://kactus/IKBpPcevaWCF/AS_GetParamsResponse"), ServiceKnownType(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        [OperationContract(Action="http://kactus/IKBpPcevaWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKBpPcevaWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        /// <summary>
        /// Params is ref object[] here while KBpPceva exposes ref object; the wrapper converts
        /// between the two and discards the returned array.
        /// </summary>
        [OperationContract(Action="http://kactus/IKBpPcevaWCF/AS_GetRecords", ReplyAction="http://kactus/IKBpPcevaWCF/AS_GetRecordsResponse"), ServiceKnownType(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        [OperationContract(Action="http://kactus/IKBpPcevaWCF/AS_RowRequest", ReplyAction="http://kactus/IKBpPcevaWCF/AS_RowRequestResponse"), ServiceKnownType(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        [OperationContract(Action="http://kactus/IKBpPcevaWCF/AsignaEmpresa", ReplyAction="http://kactus/IKBpPcevaWCF/AsignaEmpresaResponse"), ServiceKnownType(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        [OperationContract(Action="http://kactus/IKBpPcevaWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKBpPcevaWCF/BuscarFechaServidorResponse")]
        DateTime BuscarFechaServidor();
        [OperationContract(Action="http://kactus/IKBpPcevaWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKBpPcevaWCF/BuscarPathProgramaArregloResponse"), ServiceKnownType(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        [OperationContract(Action="http://kactus/IKBpPcevaWCF/EjecutarSQL", ReplyAction="http://kactus/IKBpPcevaWCF/EjecutarSQLResponse"), ServiceKnownType(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
        [OperationContract(Action="http://kactus/IKBpPcevaWCF/Generic", ReplyAction="http://kactus/IKBpPcevaWCF/GenericResponse"), ServiceKnownType(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        [OperationContract(Action="http://kactus/IKBpPcevaWCF/GenerarRMT", ReplyAction="http://kactus/IKBpPcevaWCF/GenerarRMTResponse"), ServiceKnownType(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        /// <summary>
        /// Returns an int that KBpPceva treats as failure when it is 1, with the data and error
        /// text as out values.
        /// </summary>
        [ServiceKnownType(typeof(object[])), OperationContract(Action="http://kactus/IKBpPcevaWCF/ProgramLogin", ReplyAction="http://kactus/IKBpPcevaWCF/ProgramLoginResponse")]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
    }
}
