/*
 * Exposes a COM-visible client that forwards each interface call to a WCF service through an
 * IPauenService channel and turns service errors into COMException for COM callers. Set_Appserver
 * must run first, because it stores the server and port and creates the channel held in com, which
 * every other method uses. ProgramLogin records its input so that InicializaServer can rebuild the
 * channel and replay the same login when a call hits a communication error. AS_ApplyUpdates,
 * AS_GetRecords, AS_DataRequest, AS_GetProviderNames, AS_GetParams, AS_RowRequest and EjecutarSQL
 * reconnect and retry once in that case, while the other methods only convert the error.
 * Array-shaped arguments arrive as object variants and are cast to object[] before being sent,
 * with DBNull replaced by placeholder values in some methods.
 */
using System;
using System.Runtime.InteropServices;
using KNmPauenBD.ServiceReference;
using System.ServiceModel;
using KactusDiscovery;

namespace KNmPauenBD
{
	    /// <summary>
	    /// COM contract with a fixed interface GUID; its methods mirror the service-specific
	    /// operations of IPauenService, with array arguments typed as object so COM variants can be
	    /// passed in and out.
	    /// </summary>
	    [GuidAttribute("96DED1B7-4013-454D-ACE3-E781367ACAFE")]
	    [ComVisibleAttribute(true)]
	    public interface IKNmPauen
	    {
	        void Set_Appserver(string pStServidor, string pStPuerto);
	        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
			int Generic(object pDataIN, out object pDataOUT);		      
	        DateTime BuscarFechaServidor();
	        void ActualizarSalidas(string pStCodProg);
	        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
	        int GenerarRMT(object pDataIN);
	        void AsignaEmpresa(object pDataIN);
	        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
	    }
	
	    /// <summary>
	    /// The fixed class GUID and ProgId let COM clients create this class by name, and AutoDual
	    /// also exposes the Midas.IAppServer methods implemented here through the generated class
	    /// interface.
	    /// </summary>
	    [GuidAttribute("41919133-86CF-45A3-84EE-A093CD82363F")]
	    [ClassInterface(ClassInterfaceType.AutoDual)]
	    [ProgId("KNmPauenBD.KNmPauen")]
	    [ComVisible(true)]
	    public class KNmPauen : IKNmPauen, Midas.IAppServer, IDisposable
	    {
	        /// <summary>
	        /// Service channel used by every forwarding call; it stays null until Set_Appserver
	        /// runs and is replaced on each reconnect.
	        /// </summary>
	        private IPauenService com;
	        /// <summary>
	        /// Fixed inactivity notice appended to the exception type name when a call fails with a
	        /// timeout or, in some methods, a communication error; some methods join the two with
	        /// two spaces, others with nothing.
	        /// </summary>
	        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
	        /// <summary>
	        /// Last login input, saved by ProgramLogin so that InicializaServer can replay the same
	        /// login after rebuilding the channel.
	        /// </summary>
	        private object g_data_in;
	        /// <summary>
	        /// Output and error text of the replayed login in InicializaServer; the error text
	        /// becomes the COMException message when that login returns 1.
	        /// </summary>
	        private object g_data_out;
	        private string g_Txterror;
	        /// <summary>
	        /// Address values saved by Set_Appserver and reused by InicializaServer to rebuild the
	        /// channel after a communication error.
	        /// </summary>
	        private string g_Servidor;
	        private string g_Puerto;
	        #region AppServerSection
	        /// <summary>
	        /// Retries once after a reconnect on communication errors. A timeout is not retried,
	        /// because the server may already have applied the delta. A failure inside a catch
	        /// block is not caught by the sibling catches, so a second failure reaches the caller
	        /// as the raw exception.
	        /// </summary>
	        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
	        {
	            try
	            {
	                object lvLista = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
	
	                if (lvLista == null)
	                {
	                    // A null result is returned as DBNull.Value, which COM interop passes to
	                    // the caller as a null variant rather than an empty one.
	                    return DBNull.Value;
	                }
	                else
	                {
	                    return lvLista;
	                }
	            }
	            catch (FaultException error)
	            {
	                // FaultException derives from CommunicationException, so this catch has to
	                // stay before the CommunicationException one; otherwise a service fault would
	                // trigger a reconnect and retry instead of reaching the caller with the
	                // server's message.
	                throw new COMException(error.Message);
	            }
	            catch (CommunicationException)
	            {
	                InicializaServer();
	                object lvLista = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
	                if (lvLista == null)
	                {
	                    return DBNull.Value;
	                }
	                else
	                {
	                    return lvLista;
	                }
	            }
	            catch (TimeoutException error)
	            {
	                throw new COMException(error.GetType().FullName + Message);
	            }
	            catch (Exception ex)
	            {
	                throw new COMException(ex.GetType().FullName + ex.Message);
	            }
	        }
	
	        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
	        {
	            // A null command text is sent as an empty string, so the service always receives a
	            // string.
	            if (CommandText == null)
	            {
	                CommandText = "";
	            }
	            // DBNull becomes an empty string, and any value that is not already an array is
	            // then wrapped in a one-element array because the service expects object[]; for
	            // example Params = DBNull is sent as {""}, Params = 5 as {5}, and an object[] is
	            // sent unchanged.
	            if (Params is DBNull)
	            {
	                Params = "";
	            }
	            object[] vParams;
	            if (Params is object[])
	            {
	                vParams = (object[])Params;
	            }
	            else
	            {
	                vParams = new object[1];
	                vParams[0] = Params;
	            }
	            try
	            {
	                object lvLista = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref vParams, ref OwnerData);
	                // The caller's Params is set to an empty string after the call, so values the
	                // service writes back into vParams are not returned through the ref argument.
	                Params = "";
	                return lvLista;
	            }
	            catch (FaultException error)
	            {
	                throw new COMException(error.Message);
	            }
	            catch (CommunicationException)
	            {
	                InicializaServer();
	                object lvLista = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref vParams, ref OwnerData);
	                Params = "";
	                return lvLista;
	            }
	            catch (TimeoutException)
	            {
	                // Here a timeout is also retried after a reconnect, the same way as a
	                // communication error, whereas the other AS_ methods report a timeout with the
	                // inactivity notice.
	                InicializaServer();
	                object lvLista = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref vParams, ref OwnerData);
	                Params = "";
	                return lvLista;
	
	            }
	            catch (Exception ex)
	            {
	                throw new COMException(ex.GetType().FullName + ex.Message);
	            }
	        }
	
	        public object AS_DataRequest(string ProviderName, object Data)
	        {
	            object[] vData;
	            // Any value other than DBNull is cast to object[]; the cast is outside the try, so
	            // a non-array value raises InvalidCastException directly instead of a
	            // COMException. DBNull is sent as a one-element array holding an empty string.
	            if (!(Data is DBNull))
	            {
	                vData = (object[])Data;
	            }
	            else
	            {
	                vData = new object[1];
	                vData[0] = "";
	            }
	            try
	            {
	                return com.AS_DataRequest(ProviderName, vData);
	            }
	            catch (FaultException error)
	            {
	                throw new COMException(error.Message);
	            }
	            catch (CommunicationException)
	            {
	                InicializaServer();
	                return com.AS_DataRequest(ProviderName, vData);
	            }
	            catch (TimeoutException error)
	            {
	                throw new COMException(error.GetType().FullName + Message);
	            }
	            catch (Exception ex)
	            {
	                throw new COMException(ex.GetType().FullName + ex.Message);
	            }
	        }
	
	        /// <summary>
	        /// Uses the same error handling as AS_DataRequest: a communication error reconnects and
	        /// retries once, and a timeout is reported as its type name followed by the inactivity
	        /// notice.
	        /// </summary>
	        public object AS_GetProviderNames()
	        {
	            try
	            {
	                return com.AS_GetProviderNames();
	            }
	            catch (FaultException error)
	            {
	                throw new COMException(error.Message);
	            }
	            catch (CommunicationException)
	            {
	                InicializaServer();
	                return com.AS_GetProviderNames();
	            }
	            catch (TimeoutException error)
	            {
	                throw new COMException(error.GetType().FullName + Message);
	            }
	            catch (Exception ex)
	            {
	                throw new COMException(ex.GetType().FullName + ex.Message);
	            }
	        }
	
	        public object AS_GetParams(string ProviderName, ref object OwnerData)
	        {
	            try
	            {
	                return com.AS_GetParams(ProviderName, ref OwnerData);
	            }
	            catch (FaultException error)
	            {
	                throw new COMException(error.Message);
	            }
	            catch (CommunicationException)
	            {
	                InicializaServer();
	                return com.AS_GetParams(ProviderName, ref OwnerData);
	            }
	            catch (TimeoutException error)
	            {
	                throw new COMException(error.GetType().FullName + Message);
	            }
	            catch (Exception ex)
	            {
	                throw new COMException(ex.GetType().FullName + ex.Message);
	            }
	        }
	
	        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
	        {
	            try
	            {
	                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
	            }
	            catch (FaultException error)
	            {
	                throw new COMException(error.Message);
	            }
	            catch (CommunicationException)
	            {
	                InicializaServer();
	                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
	            }
	            catch (TimeoutException error)
	            {
	                throw new COMException(error.GetType().FullName + Message);
	            }
	            catch (Exception ex)
	            {
	                throw new COMException(ex.GetType().FullName + ex.Message);
	            }
	        }
	
	        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
	        {
	            try
	            {
	                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
	            }
	            catch (FaultException error)
	            {
	                throw new COMException(error.Message);
	            }
	            catch (CommunicationException error)
	            {
	                throw new COMException(error.Message);
	            }
	            catch (TimeoutException error)
	            {
	                throw new COMException(error.GetType().FullName + Message);
	            }
	            catch (Exception ex)
	            {
	                throw new COMException(ex.GetType().FullName + ex.Message);
	            }
	
	        }
	
	        #endregion
	
	        #region Constructores
	        /// <summary>
	        /// Creates no channel; Set_Appserver must be called before any other method, since
	        /// until then com is null and every call fails.
	        /// </summary>
	        public KNmPauen() { 
	        }
	
	
	        /// <summary>
	        /// Rebuilds the channel from the stored address values, then replays the stored login.
	        /// A login result of 1 is treated as failure and raised with the server's error text. A
	        /// login that itself hits a communication error or timeout also returns 1, and is raised
	        /// with that error's text.
	        /// </summary>
	        private void InicializaServer()
	        {
	            Set_Appserver(g_Servidor, g_Puerto);
	            // The replay uses whatever ProgramLogin last saved in g_data_in and overwrites
	            // g_data_out and g_Txterror with the new result.
	            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
	                throw new COMException(g_Txterror);
	        }
	
	        /// <summary>
	        /// Stores the server and port for later reconnects. Each call creates a new channel and
	        /// replaces the current one.
	        /// </summary>
	        public void Set_Appserver(string pStServidor, string pStPuerto)
	        {
	            g_Servidor = pStServidor;
	            g_Puerto = pStPuerto;
	            ServiceWrapper<IPauenService> lvService = new ServiceWrapper<IPauenService>(pStServidor, pStPuerto);
	            com = lvService.Channel;
	            
	        }
	        #endregion
	
	        #region Metodos


			public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
	        {
				            try
	            {
	                // The input is saved before the cast, so it is kept for later replay even if
	                // the cast or the service call then fails.
	                g_data_in = p_data_in;
	                object[] vdataIn = (object[])p_data_in;
	                object[] vdataout;
	                int vtmp = com.ProgramLogin(vdataIn, out vdataout, out p_txtError);
	                p_data_out = vdataout;
	                return vtmp;
	            }
	            catch (FaultException error)
	            {
	                throw new COMException(error.Message);
	            }
	            catch (CommunicationException error)
	            {
	                // Communication errors and timeouts are returned as result 1, with a boxed 0
	                // as output and the error text, instead of being thrown; InicializaServer
	                // relies on this to raise a failed reconnect login as a COMException.
	                p_data_out = 0;
	                p_txtError = error.Message;
	                return 1;
	            }
	            catch (TimeoutException error)
	            {
	                p_data_out = 0;
	                p_txtError =  error.Message;
	                return 1;
	            }
	            catch (Exception ex)
	            {
	                // Unlike most other methods, the message here carries no exception type name.
	                throw new COMException(ex.Message);
	            }

	        }

        
	        public int Generic(object pDataIN, out object pDataOUT)
	        {
	            object[] vDataIN;
	            // DBNull becomes a one-element array holding an empty string; any other value is
	            // cast outside the try, so a non-array value raises InvalidCastException directly.
	            if (pDataIN is DBNull)
	            {
	                vDataIN = new object[1];
	                vDataIN[0] = "";
	            }
	            else
	            {
	                vDataIN = (object[])pDataIN;
	            }
	            try
	            {
	                object[] vDataOUT;
	                int vRet = com.Generic(vDataIN, out vDataOUT);
	                pDataOUT = vDataOUT;
	                return vRet;
	            }
	            catch (FaultException error)
	            {
	                throw new COMException(error.Message);
	            }
	            catch (CommunicationException error)
	            {
	                // No retry: communication errors and timeouts are both reported as the
	                // exception type name followed by the inactivity notice.
	                throw new COMException(error.GetType().FullName + Message);
	            }
	            catch (TimeoutException error)
	            {
	                throw new COMException(error.GetType().FullName + Message);
	            }
	            catch (Exception ex)
	            {
	                throw new COMException(ex.GetType().FullName + ex.Message);
	            }
	        }
						   
	        /// <summary>
	        /// From here on, no method retries, and messages join the type name and the text with
	        /// two spaces; the server's date is returned exactly as received.
	        /// </summary>
	        public DateTime BuscarFechaServidor()
	        {
	            try
	            {
	                return com.BuscarFechaServidor();
	            }
	            catch (FaultException error)
	            {
	                throw new COMException(error.Message);
	            }
	            catch (CommunicationException error)
	            {
	                throw new COMException(error.GetType().FullName + "  " + Message);
	            }
	            catch (TimeoutException error)
	            {
	                throw new COMException(error.GetType().FullName + "  " + Message);
	            }
	            catch (Exception ex)
	            {
	                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
	            }
	        }
						 
	        public void ActualizarSalidas(string pStCodProg)
	        {
	            try
	            {
	                com.ActualizarSalidas(pStCodProg);
	            }
	            catch (FaultException error)
	            {
	                throw new COMException(error.Message);
	            }
	            catch (CommunicationException error)
	            {
	                throw new COMException(error.GetType().FullName + "  " + Message);
	            }
	            catch (TimeoutException error)
	            {
	                throw new COMException(error.GetType().FullName + "  " + Message);
	            }
	            catch (Exception ex)
	            {
	                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
	            }
	        }
		   
	        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
	        {
	            try
	            {
	                // The cast is inside the try, so a non-array argument surfaces as a
	                // COMException naming InvalidCastException rather than as the raw cast error.
	                object[] vPrograma = (object[])pArrPrograma;
	                object[] vDataOUT;
	                com.BuscarPathProgramaArreglo(vPrograma, pStParams, pStTipUsua, pStCodUsua, out vDataOUT);
	                pDataOUT = vDataOUT;
	            }
	            catch (FaultException error)
	            {
	                throw new COMException(error.Message);
	            }
	            catch (CommunicationException error)
	            {
	                throw new COMException(error.GetType().FullName + "  " + Message);
	            }
	            catch (TimeoutException error)
	            {
	                throw new COMException(error.GetType().FullName + "  " + Message);
	            }
	            catch (Exception ex)
	            {
	                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
	            }
	        }
											 
	        /// <summary>
	        /// As in BuscarPathProgramaArreglo and AsignaEmpresa, the cast to object[] happens
	        /// inside the try, so a wrong argument type is reported through the general catch.
	        /// </summary>
	        public int GenerarRMT(object pDataIN)
	        {
	            try
	            {
	                object[] vDataIN = (object[])pDataIN;    
	                return com.GenerarRMT(vDataIN);
	            }
	            catch (FaultException error)
	            {
	                throw new COMException(error.Message);
	            }
	            catch (CommunicationException error)
	            {
	                throw new COMException(error.GetType().FullName + "  " + Message);
	            }
	            catch (TimeoutException error)
	            {
	                throw new COMException(error.GetType().FullName + "  " + Message);
	            }
	            catch (Exception ex)
	            {
	                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
	            }
	        }
		   
	        public void AsignaEmpresa(object pDataIN)
	        {
	            try
	            {
	                object[] vDataIN = (object[])pDataIN;               
	                com.AsignaEmpresa(vDataIN);
	            }
	            catch (FaultException error)
	            {
	                throw new COMException(error.Message);
	            }
	            catch (CommunicationException error)
	            {
	                throw new COMException(error.GetType().FullName + "  " + Message);
	            }
	            catch (TimeoutException error)
	            {
	                throw new COMException(error.GetType().FullName + "  " + Message);
	            }
	            catch (Exception ex)
	            {
	                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
	            }
	        }
						  
	        /// <summary>
	        /// Retries once after a reconnect on communication errors. The input is cast again inside
	        /// the catch because the try-scoped variables are not visible there. A timeout is not
	        /// retried, because the server may already have run the statement.
	        /// </summary>
	        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
	        {
	            try
	            {
	                object[] vDataIN = (object[])pDataIN;
	                object[] vDataOUT;
	                int vEtRet = com.EjecutarSQL(vDataIN, out vDataOUT, out pStError);
	                pDataOUT = vDataOUT;
	                return vEtRet;
	            }
	            catch (FaultException error)
	            {
	                throw new COMException(error.Message);
	            }
	            catch (CommunicationException)
	            {
	                // If the reconnect login fails, its COMException leaves this catch directly; a
	                // second communication error from the retried call is not caught either and
	                // reaches the caller as the raw exception.
	                InicializaServer();
	                object[] vDataIN = (object[])pDataIN;
	                object[] vDataOUT;
	                int vEtRet = com.EjecutarSQL(vDataIN, out vDataOUT, out pStError);
	                pDataOUT = vDataOUT;
	                return vEtRet;
	            }
	            catch (TimeoutException error)
	            {
	                throw new COMException(error.GetType().FullName + "  " + Message);
	            }
	            catch (Exception ex)
	            {
	                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
	            }
	        }
		     
	        #endregion


	        void OnChannelFaulted(object sender, EventArgs e)
	        {
	        }


	        #region IDisposable Members

	        public void Dispose()
	        {
	            if (com != null)
	            {
	                // Relies on the channel object also implementing IClientChannel. A faulted
	                // channel is aborted because Close on a faulted WCF channel throws, while a
	                // healthy one is closed so the required session ends normally.
	                IClientChannel lvChannel = (IClientChannel)com;
	                if (lvChannel.State == CommunicationState.Faulted)
	                {
	                    lvChannel.Abort();
	                }
	                else
	                {
	                    lvChannel.Close();
	                }
	            }
	        }

	        #endregion

	 }

}
