/*
 * Bridges COM clients to a WCF data service. KNmPrrep implements IKNmPrrep and Midas.IAppServer by
 * forwarding each call over one session channel, which Set_Appserver creates and which every other
 * method uses, so Set_Appserver must be called first. ProgramLogin keeps its input so that
 * InicializaServer can rebuild the channel and replay the login after a dropped connection. COM
 * variants such as DBNull or single values are reshaped into object arrays before a call.
 * Depending on the method, service faults, transport errors and timeouts become COMExceptions,
 * trigger one reconnect and retry, or come back as return code 1. Dispose closes or aborts the
 * channel.
 */
using System;
using System.ServiceModel;
using ValreviaDiscovery;

namespace KNmPrrepBD
{
    #region KNmPrrep
    /// <summary>
    /// Registered for COM under this ProgId and GUID, with an AutoDual class interface so clients
    /// can bind to its public methods, including the AS_ members of Midas.IAppServer.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.Guid("DC9ECF11-859E-43AF-A425-7410E9941508")]
    [System.Runtime.InteropServices.ProgId("KNmPrrepBD.KNmPrrep")]
    public class KNmPrrep : IKNmPrrep, Midas.IAppServer, IDisposable
    {

        /// <summary>
        /// The one live channel every call goes through. It is null until Set_Appserver runs and is
        /// replaced each time Set_Appserver or InicializaServer runs.
        /// </summary>
        private ServiceReference.IDataService com;
        /// <summary>
        /// Last login input, saved by ProgramLogin so that InicializaServer can log in again with
        /// the same array after a reconnect.
        /// </summary>
        object g_data_in;
        /// <summary>
        /// Receives the output of the re-login in InicializaServer; the method that triggered the
        /// retry does not pass it back to its caller.
        /// </summary>
        object g_data_out;
        /// <summary>
        /// Spanish text telling the user the inactivity time was exceeded and asking them to log in
        /// again. Several handlers append it to the exception type name in place of the exception's
        /// own message.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Error text from the last re-login, used as the COMException message when that login
        /// returns 1.
        /// </summary>
        string g_Txterror;
        /// <summary>
        /// Endpoint kept by Set_Appserver so InicializaServer can build a new channel to the same
        /// host and port.
        /// </summary>
        private string g_host;
        private string g_port;


        //CONSTRUCTOR
        public KNmPrrep()
        {
        }


        /// <summary>
        /// Reconnects after a transport failure by building a new channel from the stored host and
        /// port, then replaying the last ProgramLogin input on it, which runs in a new session. It
        /// reads fields that only Set_Appserver and ProgramLogin fill, so both must have run
        /// before.
        /// </summary>
        private void InicializaServer()
        {
            this.Set_Appserver(g_host, g_port);

            // A communication error or timeout during the login comes back as 1 with its text.
            int _return = ProgramLogin(g_data_in, out g_data_out, out g_Txterror);

            // A failed login is 1. Its error text becomes the COM error.
            if (_return == 1)
            {
                // The throw leaves the calling method's catch block, so the retried call that
                // follows InicializaServer there never runs.
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
            }
        }


        /// <summary>
        /// Stores the endpoint arguments so InicializaServer can rebuild the channel, then opens a
        /// new one. The old channel is aborted first, so its connection is released.
        /// </summary>
        public void Set_Appserver(string host, string port)
        {
            this.g_host = host;
            this.g_port = port;

            // Abort, not Close, because Close on a faulted channel throws, and InicializaServer
            // calls this right after the old channel failed. On the first call com is null and
            // nothing is aborted.
            if (com != null)
            {
                ((System.ServiceModel.IClientChannel)com).Abort();
            }

            // Only the Channel of a ServiceWrapper built for the same host and port is kept, typed
            // as the service contract.
            this.com = new ServiceWrapper<ServiceReference.IDataService>(host, port).
            Channel;
        }

        ///<summary>
	    /// Aplica los cambios a la base de datos 
	    /// </summary>
	    /// <param name="ProviderName">Nombre del paquete en el servidor</param>
	    /// <param name="Delta">Registros a cambiar en la base de datos(insert,update,delete)</param>
	    /// <param name="MaxErrors">N&uacute;mero m&aacute;ximo de errores permitidos para la aplicaci&oacute;n</param>
	    /// <param name="ErrorCount">N&uacute;mero actual de errores</param>
	    /// <param name="OwnerData">Datos</param>
	    ///<returns>Datos devuelto por el method del servidor</returns>                
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            object _return;

            // FaultException derives from CommunicationException, so its handler has to come
            // before the CommunicationException handler. A service fault is reported as a
            // COMException with the fault's message and is not retried. TimeoutException is not a
            // CommunicationException and needs its own handler.
            try
            {
                _return = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                // A null result becomes DBNull.Value, which COM interop passes as a Null variant
                // rather than Empty.
                if (_return == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return _return;
                }
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // A transport error rebuilds the channel, logs in again, then makes the call once
                // more. The second call is outside the try, so an exception it raises propagates
                // as is, without being converted to a COMException.
                InicializaServer();

                _return = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (_return == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return _return;
                }
            }
            catch (System.TimeoutException ex)
            {
                // Timeouts get the same single reconnect and retry as transport errors here and in
                // AS_GetRecords. AS_DataRequest, AS_GetProviderNames, AS_GetParams and
                // AS_RowRequest instead report a timeout with the inactivity message.
                InicializaServer();

                _return = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (_return == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return _return;
                }
            }
            catch (Exception ex)
            {
                // Any other exception becomes a COMException whose text is the type name joined
                // directly to the message. One example is a NullReferenceException raised when
                // Set_Appserver has not run.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        ///<summary>
	    /// Obtiene los registros del servidor 
	    /// </summary>
	    /// <param name="ProviderName">Nombre del paquete</param>
	    /// <param name="Count">N&uacute;mero de la p&aacute;gina</param>
	    /// <param name="RecsOut">N&uacute;mero de registros</param>
	    /// <param name="Options">Verificador</param>
	    /// <param name="CommandText">SQL</param>
	    /// <param name="Params">Parámetros</param>
	    /// <param name="OwnerData">Datos</param>
	    ///<returns>Datos devuelto por el method del servidor</returns>  
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            object _return;

            // The service receives an empty string instead of null for CommandText.
            if (CommandText == null)
            {
                CommandText = "";
            }

            // Params arrives as a COM variant. A DBNull is first turned into an empty string, then
            // any value that is not already an object[] is wrapped in a one-element array, because
            // the contract takes object[]. For example, DBNull becomes { "" } and the number 5
            // becomes { 5 }.
            if (Params is DBNull)
            {
                Params = "";
            }


            object[] _arrParams;
            if (Params is object[])
            {
                _arrParams = (object[])Params;
            }
            else
            {
                _arrParams = new object[1];
                _arrParams[0] = Params;
            }


            try
            {
                _return = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref _arrParams, ref OwnerData);

                // After the call the caller's Params is reset to an empty string. The array the
                // server sends back by ref stays in _arrParams and is not returned.
                Params = "";

                return _return;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Both transport errors and timeouts reconnect and retry once, as in
                // AS_ApplyUpdates.
                InicializaServer();

                _return = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref _arrParams, ref OwnerData);

                Params = "";

                return _return;
            }
            catch (System.TimeoutException ex)
            {
                InicializaServer();

                _return = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref _arrParams, ref OwnerData);

                Params = "";

                return _return;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        ///<summary>
	    /// Solicita los datos especificados por el cliente 
	    /// </summary>
	    /// <param name="ProviderName">Nombre del paquete</param>
	    /// <param name="Data">Datos</param>
	    ///<returns>Datos devuelto por el method del servidor</returns>  
        public object AS_DataRequest(string ProviderName, object Data)
        {
            Object[] _arrParams;

            // Data must be DBNull or an object[]. DBNull is sent as the one-element array { "" }.
            // The cast runs before the try, so a value of any other type throws an
            // InvalidCastException that none of the handlers below convert.
            if (!(Data is DBNull))
            {
                _arrParams = (object[])Data;
            }
            else
            {
                _arrParams = new object[1];
                _arrParams[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, _arrParams);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Only transport errors reconnect and retry here.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, _arrParams);
            }
            catch (System.TimeoutException ex)
            {
                // A timeout throws a COMException whose text is the exception type name followed
                // directly, with no separator, by the inactivity message.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        ///<summary>
	    /// Solicita los nombres de paquetes 
	    /// </summary>
	    ///<returns>Datos devuelto por el method del servidor</returns>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Same rule as AS_DataRequest: a transport error retries once on a new channel,
                // and a timeout is reported with the inactivity message.
                InicializaServer();
                return com.AS_GetProviderNames();
            }

            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        ///<summary>
	    /// Solicita los parámetros de un paquete especificado por medio del nombre del paquete 
	    /// </summary>
        /// <param name="ProviderName">Nombre del paquete</param> 
        /// <param name="OwnerData">Datos</param> 
        /// <returns>Datos devuelto por el method del servidor</returns>  
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // The retry runs on a new channel after the replayed login, so it is served in a
                // new session.
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        ///<summary>
	    /// El cliente ordena al servidor mediante esta interfaz, la ejecución de un proceso específico
	    /// </summary> 
        /// <param name="ProviderName">Nombre del paquete</param> 
        /// <param name="Row">Fila</param> 
        /// <param name="RequestType">Tipo de solicitud</param> 
        /// <param name="OwnerData">Datos</param> 
        /// <returns>Datos devuelto por el method del servidor</returns>  
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                // Row and RequestType are passed through unchanged, unlike the array arguments
                // that other methods reshape.
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        ///<summary>
	    /// El cliente convoca a usar un method del servidor 
	    /// </summary> 
        /// <param name="ProviderName">Nombre del paquete</param> 
        /// <param name="CommandText">Texto del comando</param> 
        /// <param name="Params">Parámetros</param> 
        /// <param name="OwnerData">Datos</param> 
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Unlike the other AS_ methods, AS_Execute does not retry a transport error; it
                // reports it with the exception's own message.
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        ///<summary>
	    /// Procedimiento para autorizar y obtener los datos basicos de la empresa
	    /// </summary>
        /// <param name="p_data_in">
        ///     p_data_in(0) : Programa 
        ///     p_data_in(1) : Usuario
        ///     p_data_in(2) : Password
        ///     
        ///     p_data_out(0) : Datos del usuario.
        ///     p_data_out(1) : Datos de la base de datos.
        ///     p_data_out(2) : Datos de los programas a los que el usuario
        ///         tiene permiso.
        /// </param>
        /// <seealso cref="p_data_out">
        /// p_data_in(0) : Programa 
        /// p_data_in(1) : Usuario
        /// p_data_in(2) : Password
        ///     
        /// p_data_out(0) : Datos del usuario.
        /// p_data_out(1) : Datos de la base de datos.
        /// p_data_out(2) : Datos de los programas a los que el usuario
        /// tiene permiso.
        /// </seealso>
        /// <returns>
        /// RETURN :
        ///     0 = Sin error.
        ///     1 = Con error.
        /// </returns>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Saved before the call, so even a failed login leaves the input that
                // InicializaServer will replay.
                g_data_in = p_data_in;

                // p_data_in must be an object[]. Any other type throws an InvalidCastException
                // inside the try, which surfaces as a COMException carrying only its message.
                object[] arrFormulario = (object[])p_data_in;
                // The same local carries the input array in and receives the server's output
                // array.
                int _returnValue = com.ProgramLogin(arrFormulario, out arrFormulario, out p_txtError);
                p_data_out = arrFormulario;
               
                return _returnValue;
            }

            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Communication errors and timeouts come back as 1 with the error text.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;   
            }
            catch (System.TimeoutException ex)
            {
                // Timeouts are handled like transport errors. p_data_out is the boxed int 0 here,
                // not an array, so callers check the return code before reading it.
                p_data_out = 0;
                p_txtError =  ex.Message;
                return 1;
            }
            catch (Exception ex)
            {
                // Other exceptions, including a cast failure or a null channel, become
                // COMExceptions carrying only the message, without the type name most other
                // methods prepend.
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
        }
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] arrData;

            // A DBNull input is sent as { "" }. Any other value must be an object[], and that cast
            // runs before the try, so a wrong type is not converted into a COMException.
            if (pDataIN is DBNull)
            {
                arrData = new object[1];
                arrData[0] = "";
            }
            else
            {
                arrData = (object[])pDataIN;
            }

            try
            {
                // The array local is reused for the out result, so pDataOUT is whatever array the
                // server returns.
                int _returnValue = com.Generic(arrData, out arrData);
                pDataOUT = arrData;
                return _returnValue;
            }

            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Generic never reconnects. Transport errors and timeouts both throw with the
                // exception type name followed directly by the inactivity message.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
              throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }


        }
        /// <summary>
        /// Returns the date and time reported by the service. Like every method after it except
        /// Procesar, it never reconnects, and its COMException texts put two spaces between the
        /// type name and the message.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }

            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        /// <summary>
        /// Passes the program code to the service and returns nothing. Failures are reported as in
        /// BuscarFechaServidor.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }

            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // pArrPrograma must be an object[]. The cast is inside the try, so a wrong type
                // becomes a COMException whose text names InvalidCastException.
                object[] arrPrograma = (object[])pArrPrograma;
                // The input array local is reused to receive the server's output array, which then
                // becomes pDataOUT.
                com.BuscarPathProgramaArreglo(arrPrograma, pStParams, pStTipUsua, pStCodUsua, out arrPrograma);
                pDataOUT = arrPrograma;
            }

            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // Casts pDataIN to object[] and returns the service's integer result unchanged.
                return com.GenerarRMT((object[])pDataIN);
            }

            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // The service call returns nothing, so returning without an exception is the only
                // sign of success.
                com.AsignaEmpresa((object[])pDataIN);
            }

            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] arrData = (object[])pDataIN;
                // The service's return code and error text reach the caller unchanged. Only
                // exceptions are converted here; a transport error or timeout throws with the
                // inactivity message.
                int _returnValue = com.EjecutarSQL(arrData, out arrData, out pStError);
                pDataOUT = arrData;
                return _returnValue;
            }

            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        public int Procesar(object pDataIn, out object PDataOut, out string pStError)
        {
            try
            {
                // Same shape as EjecutarSQL, except that the handlers below return 1 for transport
                // errors and timeouts instead of throwing.
                object[] arrData = (object[])pDataIn;
                int _returnValue = com.Procesar(arrData, out arrData, out pStError);
                PDataOut = arrData;
                return _returnValue;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // As in ProgramLogin, transport errors return 1 with the error text instead of
                // throwing.
                PDataOut = 0;
                pStError = ex.Message;
                return 1;
            }
            catch (System.TimeoutException ex)
            {
                // On both the timeout and transport-error paths, PDataOut is the boxed int 0, not
                // an array.
                PDataOut = 0;
                pStError = ex.Message;
                return 1;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        #region 

        private void OnChannelFaulted(object sender, EventArgs e)
        {

        }

        ///<summary>
        /// Cierra todas las conexiones y destruye los recursos
        /// </summary>
        public void Dispose()
        {
            // Does nothing when Set_Appserver never ran and com is still null.
            if (com != null)
            {
                // A faulted channel is aborted because Close on it would throw; otherwise Close
                // ends the session normally.
                if (((System.ServiceModel.IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
                {
                    ((System.ServiceModel.IClientChannel)com).Abort();
                }
                else
                {
                    ((System.ServiceModel.IClientChannel)com).Close();
                }
            }
        }

        #endregion
    }
    #endregion
}
