/*
 * Exposes a COM-visible object that forwards its calls to a session-based WCF service channel and
 * turns WCF failures into COMException for COM callers. Set_Appserver must run first to build the
 * channel and remember host and port. ProgramLogin then stores its input so that InicializaServer
 * can later rebuild the channel and replay the same login. Several methods react to a
 * CommunicationException, and a few also to a TimeoutException, by calling InicializaServer and
 * repeating the request once. Methods without a retry rethrow failures as COMException, while
 * ProgramLogin reports connection failures through its return value.
 */
namespace KBpPcevaBD
{
    using KactusDiscovery;
    using System;
    using System.Runtime.InteropServices;
    using System.ServiceModel;

    /// <summary>
    /// AutoDual exposes every public member, including the AS_ methods, through a generated dual
    /// class interface. ProgId lets COM clients create the object by name.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true), ProgId("KBpPcevaBD.KBpPceva"), Guid("CA6795C0-DE03-44D6-B1E7-CDA65C0A3E23")]
    public class KBpPceva : IKBpPceva, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Channel used by every forwarded call; null until Set_Appserver runs, and replaced
        /// whenever InicializaServer reconnects.
        /// </summary>
        private ServiceReference.IAppServerService com;
        /// <summary>
        /// Login input saved by ProgramLogin and replayed by InicializaServer after a reconnect.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// These two receive the outputs of the replayed login; only g_Txterror is read, to build
        /// the COMException when that login returns 1.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Host and port from the last Set_Appserver call, reused when reconnecting.
        /// </summary>
        private string g_host;
        private string g_port;
        /// <summary>
        /// User-facing text asking the user to sign in again after inactivity; it is appended to
        /// the exception type name when a timeout, or in some methods a communication error, is not
        /// retried.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// On every successful path a null service result is returned as DBNull.Value, so COM
        /// callers never get null back. FaultException is caught before CommunicationException
        /// because it derives from it; swapping the order would send server faults into the
        /// reconnect path.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object obj2 = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (obj2 == null)
                {
                    return DBNull.Value;
                }
                return obj2;
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                // Rebuilds the channel and replays the stored login, then repeats the call once.
                // An exception from this second attempt leaves the method unwrapped, because
                // sibling catch clauses do not handle code running inside a catch block.
                this.InicializaServer();
                object obj3 = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (obj3 == null)
                {
                    return DBNull.Value;
                }
                return obj3;
            }
            catch (TimeoutException)
            {
                // Here a timeout is retried the same way, unlike most other methods, which report
                // it with the inactivity message.
                this.InicializaServer();
                object obj4 = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (obj4 == null)
                {
                    return DBNull.Value;
                }
                return obj4;
            }
            catch (Exception exception2)
            {
                throw new COMException(exception2.GetType().FullName + exception2.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] args;
            // The cast runs before the try. A Data value that is neither DBNull nor an object
            // array therefore raises InvalidCastException directly rather than COMException, and
            // null passes through as a null array.
            if (!(Data is DBNull))
            {
                args = (object[]) Data;
            }
            else
            {
                // A DBNull Data is sent as a one-element array holding an empty string.
                args = new object[] { "" };
            }
            try
            {
                return this.com.AS_DataRequest(ProviderName, args);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                return this.com.AS_DataRequest(ProviderName, args);
            }
            catch (TimeoutException exception3)
            {
                // The type name is joined to the inactivity text with no separator; the methods
                // from ActualizarSalidas on insert two spaces instead.
                throw new COMException(exception3.GetType().FullName + this.Message);
            }
            catch (Exception exception2)
            {
                throw new COMException(exception2.GetType().FullName + exception2.Message);
            }
        }

        /// <summary>
        /// Unlike the other AS_ methods with a reconnect, this one never retries; a
        /// CommunicationException becomes a COMException carrying only its message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                this.com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception2)
            {
                throw new COMException(exception2.Message);
            }
            catch (TimeoutException exception4)
            {
                throw new COMException(exception4.GetType().FullName + this.Message);
            }
            catch (Exception exception3)
            {
                throw new COMException(exception3.GetType().FullName + exception3.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return this.com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                return this.com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException exception3)
            {
                throw new COMException(exception3.GetType().FullName + this.Message);
            }
            catch (Exception exception2)
            {
                throw new COMException(exception2.GetType().FullName + exception2.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return this.com.AS_GetProviderNames();
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                return this.com.AS_GetProviderNames();
            }
            catch (TimeoutException exception3)
            {
                throw new COMException(exception3.GetType().FullName + this.Message);
            }
            catch (Exception exception2)
            {
                throw new COMException(exception2.GetType().FullName + exception2.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            object[] objArray;
            // A null CommandText is sent as an empty string.
            if (CommandText == null)
            {
                CommandText = "";
            }
            // A DBNull Params becomes an empty string, which the next check wraps, so the service
            // receives an array holding one empty string.
            if (Params is DBNull)
            {
                Params = "";
            }
            // An object array is passed as it is; any other value, including null, is wrapped as
            // the single element. For example, Params = 5 gives an array holding 5.
            if ((Params is object[]) && !(Params is DBNull))
            {
                objArray = (object[]) Params;
            }
            else
            {
                objArray = new object[1];
                objArray[0] = Params;
            }
            try
            {
                object obj2 = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref objArray, ref OwnerData);
                // After a successful call the caller's Params is reset to an empty string rather
                // than receiving objArray, while OwnerData does flow back through ref.
                Params = "";
                return obj2;
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                object obj3 = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref objArray, ref OwnerData);
                Params = "";
                return obj3;
            }
            catch (TimeoutException)
            {
                // Timeouts are also retried here, with the same reconnect and single repeat as a
                // communication error.
                this.InicializaServer();
                object obj4 = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref objArray, ref OwnerData);
                Params = "";
                return obj4;
            }
            catch (Exception exception2)
            {
                throw new COMException(exception2.GetType().FullName + exception2.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException exception3)
            {
                throw new COMException(exception3.GetType().FullName + this.Message);
            }
            catch (Exception exception2)
            {
                throw new COMException(exception2.GetType().FullName + exception2.Message);
            }
        }

        /// <summary>
        /// No reconnect happens here: connection loss and timeout both report the exception type,
        /// two spaces, then the inactivity message.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                this.com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception2)
            {
                throw new COMException(exception2.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException exception4)
            {
                throw new COMException(exception4.GetType().FullName + "  " + this.Message);
            }
            catch (Exception exception3)
            {
                throw new COMException(exception3.GetType().FullName + "  " + exception3.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // The cast sits inside the try, so a non-array argument ends in the general catch
                // and reaches the caller as a COMException.
                this.com.AsignaEmpresa((object[]) pDataIN);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception2)
            {
                throw new COMException(exception2.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException exception4)
            {
                throw new COMException(exception4.GetType().FullName + "  " + this.Message);
            }
            catch (Exception exception3)
            {
                throw new COMException(exception3.GetType().FullName + "  " + exception3.Message);
            }
        }

        public DateTime BuscarFechaServidor()
        {
            try
            {
                // There is no reconnect here. The channel is only replaced through Set_Appserver,
                // whether called directly or by a retrying method.
                return this.com.BuscarFechaServidor();
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception2)
            {
                throw new COMException(exception2.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException exception4)
            {
                throw new COMException(exception4.GetType().FullName + "  " + this.Message);
            }
            catch (Exception exception3)
            {
                throw new COMException(exception3.GetType().FullName + "  " + exception3.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // A local object[] is needed because an out argument must match the parameter type
                // exactly, so the COM-facing out object cannot be passed straight to the contract.
                object[] dataOut;
                this.com.BuscarPathProgramaArreglo((object[]) pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out dataOut);
                pDataOUT = dataOut;
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception2)
            {
                throw new COMException(exception2.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException exception4)
            {
                throw new COMException(exception4.GetType().FullName + "  " + this.Message);
            }
            catch (Exception exception3)
            {
                throw new COMException(exception3.GetType().FullName + "  " + exception3.Message);
            }
        }

        /// <summary>
        /// Retries once after both connection loss and timeout; the out values and the returned int
        /// come from whichever attempt finished.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] dataOut;
                int num = this.com.EjecutarSQL((object[]) pDataIN, out dataOut, out pStError);
                pDataOUT = dataOut;
                return num;
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                object[] dataOut;
                int num = this.com.EjecutarSQL((object[]) pDataIN, out dataOut, out pStError);
                pDataOUT = dataOut;
                return num;
            }
            catch (TimeoutException)
            {
                this.InicializaServer();
                object[] dataOut;
                int num = this.com.EjecutarSQL((object[]) pDataIN, out dataOut, out pStError);
                pDataOUT = dataOut;
                return num;
            }
            catch (Exception exception2)
            {
                throw new COMException(exception2.GetType().FullName + "  " + exception2.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] args;
            // As in AS_DataRequest, DBNull becomes a one-element array holding an empty string,
            // and the cast runs before the try, so a wrong argument type escapes as
            // InvalidCastException.
            if (pDataIN is DBNull)
            {
                args = new object[] { "" };
            }
            else
            {
                args = (object[]) pDataIN;
            }
            try
            {
                // The service fills objArray, which is then handed back as the COM out value.
                object[] objArray = null;
                int num = this.com.Generic(args, out objArray);
                pDataOUT = objArray;
                return num;
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception2)
            {
                throw new COMException(exception2.GetType().FullName + this.Message);
            }
            catch (TimeoutException exception4)
            {
                throw new COMException(exception4.GetType().FullName + this.Message);
            }
            catch (Exception exception3)
            {
                throw new COMException(exception3.GetType().FullName + exception3.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                return this.com.GenerarRMT((object[]) pDataIN);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception2)
            {
                throw new COMException(exception2.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException exception4)
            {
                throw new COMException(exception4.GetType().FullName + "  " + this.Message);
            }
            catch (Exception exception3)
            {
                throw new COMException(exception3.GetType().FullName + "  " + exception3.Message);
            }
        }

        public void Dispose()
        {
            if (this.com != null)
            {
                // A faulted channel is aborted because Close on a faulted WCF channel throws;
                // otherwise Close ends the session normally. The cast relies on the channel object
                // implementing IClientChannel, as WCF channel proxies do.
                if (((IClientChannel) this.com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel) this.com).Abort();
                }
                else
                {
                    ((IClientChannel) this.com).Close();
                }
            }
        }

        /// <summary>
        /// Reconnects by calling Set_Appserver with the saved host and port, then replays
        /// ProgramLogin with the saved input, writing its outputs into the g_ fields. A return of
        /// 1, which ProgramLogin also produces for its own connection failures and timeouts, aborts
        /// the retry with a COMException holding the error text. Any other value lets the caller
        /// repeat its request. Without a prior ProgramLogin, g_data_in is null and the replayed
        /// login passes a null array.
        /// </summary>
        private void InicializaServer()
        {
            this.Set_Appserver(this.g_host, this.g_port);
            if (this.ProgramLogin(this.g_data_in, out this.g_data_out, out this.g_Txterror) == 1)
            {
                throw new COMException(this.g_Txterror);
            }
        }

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The input is saved before the call, so it is kept for later reconnects even when
                // this login fails.
                this.g_data_in = p_data_in;
                object[] pDataOUT = null;
                int num = this.com.ProgramLogin((object[]) p_data_in, out pDataOUT, out p_txtError);
                p_data_out = pDataOUT;
                return num;
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception2)
            {
                // Connection failure and timeout are returned as 1 with the exception text instead
                // of being thrown, and p_data_out is a boxed 0 rather than an array.
                // InicializaServer relies on this 1 to stop its retry.
                p_data_out = 0;
                p_txtError = exception2.Message;
                return 1;
            }
            catch (TimeoutException exception3)
            {
                p_data_out = 0;
                p_txtError = exception3.Message;
                return 1;
            }
            catch (Exception exception4)
            {
                // This also catches the NullReferenceException raised when Set_Appserver has not
                // built a channel yet.
                throw new COMException(exception4.Message);
            }
        }

        public void Set_Appserver(string host, string port)
        {
            // Host and port are stored before the channel is built, so InicializaServer can
            // rebuild against the same endpoint.
            this.g_host = host;
            this.g_port = port;
            // Each call builds a new channel from ServiceWrapper and replaces com, so later
            // forwarded calls use only the newest channel.
            this.com = new ServiceWrapper<ServiceReference.IAppServerService>(host, port).Channel;
        }
    }
}
