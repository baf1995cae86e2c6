/*
 * Defines the COM-visible operations that KBpPceva implements by forwarding each one to the
 * matching WCF contract operation, using object where the contract uses object[].
 */
namespace KBpPcevaBD
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The fixed Guid gives the interface a stable COM identity that registered clients bind to.
    /// </summary>
    [ComVisible(true), Guid("D825878A-931B-4438-8333-8BAC6A5ED02C")]
    public interface IKBpPceva
    {
        void ActualizarSalidas(string pStCodProg);
        void AsignaEmpresa(object pDataIN);
        DateTime BuscarFechaServidor();
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int Generic(object pDataIN, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        void Set_Appserver(string host, string port);
    }
}
