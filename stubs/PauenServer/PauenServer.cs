// Stand-in for the remote application server, which is not available here. It hosts the
// contract IPauenService on loopback and answers each call from the values it received.
using System;
using System.Globalization;
using System.ServiceModel;
using System.Threading;
using KNmPauenBD.ServiceReference;

namespace PauenServer
{
	    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
	    public class PauenService : IPauenService
	    {
	        private static string[] gProveedores = new string[0];
	        private string vUsuario;

	        public static void Main(string[] args)
	        {
	            string[] lvProveedores = new string[args.Length - 1];
	            Array.Copy(args, 1, lvProveedores, 0, lvProveedores.Length);
	            Iniciar(int.Parse(args[0]), lvProveedores);
	            Console.WriteLine("PauenServer escuchando en net.tcp://localhost:" + args[0] + "/");
	            Thread.Sleep(Timeout.Infinite);
	        }

	        public static ServiceHost Iniciar(int pPuerto, string[] pProveedores)
	        {
	            gProveedores = pProveedores;
	            ServiceHost lvHost = new ServiceHost(typeof(PauenService));
	            lvHost.AddServiceEndpoint(typeof(IPauenService), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + pPuerto + "/");
	            lvHost.Open();
	            return lvHost;
	        }

	        /// <summary>
	        /// Values as text: strings quoted, arrays element by element, null as null.
	        /// </summary>
	        private static string Texto(object[] pValores)
	        {
	            string[] lvTextos = new string[pValores.Length];
	            for (int i = 0; i < pValores.Length; i++)
	            {
	                object lvValor = pValores[i];
	                if (lvValor == null)
	                    lvTextos[i] = "null";
	                else if (lvValor is string)
	                    lvTextos[i] = "\"" + lvValor + "\"";
	                else if (lvValor is Array)
	                {
	                    object[] lvElementos = new object[((Array)lvValor).Length];
	                    ((Array)lvValor).CopyTo(lvElementos, 0);
	                    lvTextos[i] = "{" + Texto(lvElementos) + "}";
	                }
	                else
	                    lvTextos[i] = Convert.ToString(lvValor, CultureInfo.InvariantCulture);
	            }
	            return string.Join(",", lvTextos);
	        }

	        /// <summary>
	        /// Refuses the call in a session with no login, prints the line of the call and returns
	        /// the text of its values.
	        /// </summary>
	        private string Registrar(string pStOperacion, params object[] pValores)
	        {
	            if (vUsuario == null)
	                throw new FaultException("No hay sesion iniciada en el servidor");
	            string lvTexto = Texto(pValores);
	            Console.WriteLine(pStOperacion + " " + lvTexto);
	            return lvTexto;
	        }

	        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
	        {
	            Console.WriteLine("ProgramLogin " + Texto(new object[] { pDataIN }));
	            pDataOUT = pDataIN;
	            if (pDataIN == null || pDataIN.Length < 2 || !(pDataIN[0] is string) || !(pDataIN[1] is string)
	                || (string)pDataIN[0] == "" || (string)pDataIN[1] == "")
	            {
	                pStError = "Usuario o clave vacios";
	                return 1;
	            }
	            vUsuario = (string)pDataIN[0];
	            pStError = "";
	            return 0;
	        }

	        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
	        {
	            Registrar("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
	            ErrorCount = 0;
	            return null;
	        }

	        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
	        {
	            RecsOut = Params.Length;
	            return Registrar("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
	        }

	        public object AS_DataRequest(string ProviderName, object[] Data)
	        {
	            return Registrar("AS_DataRequest", ProviderName, Data);
	        }

	        public object AS_GetProviderNames()
	        {
	            Registrar("AS_GetProviderNames");
	            return string.Join(",", gProveedores);
	        }

	        public object AS_GetParams(string ProviderName, ref object OwnerData)
	        {
	            return Registrar("AS_GetParams", ProviderName, OwnerData);
	        }

	        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
	        {
	            return Registrar("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
	        }

	        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
	        {
	            Registrar("AS_Execute", ProviderName, CommandText, Params, OwnerData);
	        }

	        public int Generic(object[] pDataIN, out object[] pDataOUT)
	        {
	            Registrar("Generic", (object)pDataIN);
	            pDataOUT = pDataIN;
	            return pDataIN.Length;
	        }

	        public DateTime BuscarFechaServidor()
	        {
	            Registrar("BuscarFechaServidor");
	            return DateTime.Now;
	        }

	        public void ActualizarSalidas(string pStCodProg)
	        {
	            Registrar("ActualizarSalidas", pStCodProg);
	        }

	        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
	        {
	            Registrar("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
	            pDataOUT = pArrPrograma;
	        }

	        public int GenerarRMT(object[] pDataIN)
	        {
	            Registrar("GenerarRMT", (object)pDataIN);
	            return pDataIN.Length;
	        }

	        public void AsignaEmpresa(object[] pDataIN)
	        {
	            Registrar("AsignaEmpresa", (object)pDataIN);
	        }

	        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
	        {
	            Registrar("EjecutarSQL", (object)pDataIN);
	            pDataOUT = pDataIN;
	            pStError = "";
	            return pDataIN.Length;
	        }
	    }
}
