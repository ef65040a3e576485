using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmPauenBD;
using Xunit;

namespace KNmPauenBD.Tests
{
	    /// <summary>
	    /// Each test goes through KNmPauen as the COM host joins it, against the stand-in server
	    /// hosted in this process on a loopback port. One class, so the tests run one at a time.
	    /// </summary>
	    public class KNmPauenTests : IDisposable
	    {
	        /// <summary>
	        /// Kept so that Reiniciar opens the new host on the same port the clients already point
	        /// to.
	        /// </summary>
	        private int vPuerto;
	        /// <summary>
	        /// Replaced by Reiniciar; Dispose aborts whichever host is current.
	        /// </summary>
	        private ServiceHost vHost;
	        /// <summary>
	        /// Registrar writes each operation and its values to Console, so void methods are
	        /// checked with Contains against this text, which also holds the login lines.
	        /// </summary>
	        private StringWriter vSalida = new StringWriter();
	        /// <summary>
	        /// Read before the redirect in the constructor and put back by Dispose.
	        /// </summary>
	        private TextWriter vConsola = Console.Out;

	        public KNmPauenTests()
	        {
	            // Port 0 makes the system choose a free port; the listener is stopped so the host
	            // can bind it.
	            TcpListener lvLibre = new TcpListener(IPAddress.Loopback, 0);
	            lvLibre.Start();
	            vPuerto = ((IPEndPoint)lvLibre.LocalEndpoint).Port;
	            lvLibre.Stop();
	            // The service runs in this process and shares Console, so every line it prints
	            // from here on lands in vSalida.
	            Console.SetOut(vSalida);
	            // These names come back from AS_GetProviderNames as "Nomina,Personal".
	            vHost = PauenServer.PauenService.Iniciar(vPuerto, new string[] { "Nomina", "Personal" });
	        }

	        public void Dispose()
	        {
	            // Abort closes the host at once without waiting for open sessions.
	            vHost.Abort();
	            Console.SetOut(vConsola);
	        }

	        /// <summary>
	        /// The server drops every session: the host is aborted and a new one opened on the port.
	        /// </summary>
	        private void Reiniciar()
	        {
	            // The new host starts with no logged-in sessions, and clients connected before
	            // lose theirs, so their next call meets a dropped session.
	            vHost.Abort();
	            vHost = PauenServer.PauenService.Iniciar(vPuerto, new string[] { "Nomina", "Personal" });
	        }

	        private KNmPauen Conectar(string pUsuario)
	        {
	            KNmPauen lvServidor = new KNmPauen();
	            lvServidor.Set_Appserver("localhost", vPuerto.ToString());
	            object lvDataOUT;
	            string lvError;
	            // The result is ignored, so Conectar("") returns a client whose login failed;
	            // Reconexion_LoginRechazado depends on that.
	            lvServidor.ProgramLogin(new object[] { pUsuario, "clave" }, out lvDataOUT, out lvError);
	            return lvServidor;
	        }

	        [Fact]
	        public void ProgramLogin_UsuarioBuenoYVacio()
	        {
	            KNmPauen lvServidor = new KNmPauen();
	            lvServidor.Set_Appserver("localhost", vPuerto.ToString());
	            object lvDataOUT;
	            string lvError;
	            Assert.Equal(0, lvServidor.ProgramLogin(new object[] { "ana", "clave" }, out lvDataOUT, out lvError));
	            Assert.Equal(new object[] { "ana", "clave" }, (object[])lvDataOUT);
	            Assert.Equal("", lvError);
	            Assert.Equal(1, lvServidor.ProgramLogin(new object[] { "", "clave" }, out lvDataOUT, out lvError));
	            Assert.Equal("Usuario o clave vacios", lvError);
	        }
	    	        [Fact]
	        public void AS_GetRecords_ParamsNuloYTextoNulo()
	        {
	            int lvRecs;
	            object lvParams = DBNull.Value;
	            object lvOwner = "dueno";
	            // A null CommandText is expected to arrive as "", and DBNull Params as a
	            // one-element array holding "", so RecsOut, the server's Params.Length, is 1 and
	            // lvParams comes back as "".
	            object lvLista = Conectar("ana").AS_GetRecords("Prov", 5, out lvRecs, 0, null, ref lvParams, ref lvOwner);
	            Assert.Equal("\"Prov\",5,0,\"\",{\"\"},\"dueno\"", lvLista);
	            Assert.Equal(1, lvRecs);
	            Assert.Equal("", lvParams);
	        }

	        [Fact]
	        public void AS_ApplyUpdates_DeltaDeBytes()
	        {
	            int lvErrores;
	            object lvOwner = null;
	            Assert.Equal(DBNull.Value, Conectar("ana").AS_ApplyUpdates("Prov", new byte[] { 1, 2, 3 }, 10, out lvErrores, ref lvOwner));
	            Assert.Equal(0, lvErrores);
	            Assert.Contains("AS_ApplyUpdates \"Prov\",{1,2,3},10,null", vSalida.ToString());
	        }

	        [Fact]
	        public void AS_DataRequest_ArregloYNulo()
	        {
	            KNmPauen lvServidor = Conectar("ana");
	            Assert.Equal("\"Prov\",{\"a\",2}", lvServidor.AS_DataRequest("Prov", new object[] { "a", 2 }));
	            // DBNull is expected to be sent as {""}, as in AS_GetRecords.
	            Assert.Equal("\"Prov\",{\"\"}", lvServidor.AS_DataRequest("Prov", DBNull.Value));
	        }

	        [Fact]
	        public void AS_GetProviderNames_NombresDelServidor()
	        {
	            Assert.Equal("Nomina,Personal", Conectar("ana").AS_GetProviderNames());
	        }

	        [Fact]
	        public void AS_GetParams_Proveedor()
	        {
	            object lvOwner = "x";
	            Assert.Equal("\"Prov\",\"x\"", Conectar("ana").AS_GetParams("Prov", ref lvOwner));
	        }

	        [Fact]
	        public void AS_RowRequest_FilaDeBytes()
	        {
	            object lvOwner = null;
	            // The byte row is logged as {7,8}, then RequestType 2 and the null OwnerData.
	            Assert.Equal("\"Prov\",{7,8},2,null", Conectar("ana").AS_RowRequest("Prov", new byte[] { 7, 8 }, 2, ref lvOwner));
	        }

	        [Fact]
	        public void AS_Execute_TextoDelComando()
	        {
	            object lvParams = "p";
	            object lvOwner = 3;
	            Conectar("ana").AS_Execute("Prov", "DELETE FROM T", ref lvParams, ref lvOwner);
	            // AS_Execute returns nothing, so the log line shows that both ref values reached
	            // the server.
	            Assert.Contains("AS_Execute \"Prov\",\"DELETE FROM T\",\"p\",3", vSalida.ToString());
	        }

	        [Fact]
	        public void Generic_ValoresYNulo()
	        {
	            KNmPauen lvServidor = Conectar("ana");
	            object lvDataOUT;
	            Assert.Equal(2, lvServidor.Generic(new object[] { "uno", 2 }, out lvDataOUT));
	            Assert.Equal(new object[] { "uno", 2 }, (object[])lvDataOUT);
	            // Generic returns the number of values: DBNull arrives as {""}, hence 1.
	            Assert.Equal(1, lvServidor.Generic(DBNull.Value, out lvDataOUT));
	            Assert.Equal(new object[] { "" }, (object[])lvDataOUT);
	        }

	        [Fact]
	        public void BuscarFechaServidor_HoraActual()
	        {
	            // Client and server share this machine's clock, so a 10 second margin covers the
	            // call.
	            TimeSpan lvDiferencia = Conectar("ana").BuscarFechaServidor() - DateTime.Now;
	            Assert.True(Math.Abs(lvDiferencia.TotalSeconds) < 10);
	        }

	        [Fact]
	        public void ActualizarSalidas_CodigoDelPrograma()
	        {
	            // A void call; the log line is its only trace.
	            Conectar("ana").ActualizarSalidas("PRG01");
	            Assert.Contains("ActualizarSalidas \"PRG01\"", vSalida.ToString());
	        }

	        [Fact]
	        public void AsignaEmpresa_Datos()
	        {
	            Conectar("ana").AsignaEmpresa(new object[] { "01", "Central" });
	            Assert.Contains("AsignaEmpresa {\"01\",\"Central\"}", vSalida.ToString());
	        }

	        [Fact]
	        public void GenerarRMT_Datos()
	        {
	            // GenerarRMT returns pDataIN.Length, here 2.
	            Assert.Equal(2, Conectar("ana").GenerarRMT(new object[] { "2026", 12 }));
	            Assert.Contains("GenerarRMT {\"2026\",12}", vSalida.ToString());
	        }

	        [Fact]
	        public void BuscarPathProgramaArreglo_Programa()
	        {
	            object lvDataOUT;
	            Conectar("ana").BuscarPathProgramaArreglo(new object[] { "PRG01", "PRG02" }, "par", "A", "ana", out lvDataOUT);
	            Assert.Equal(new object[] { "PRG01", "PRG02" }, (object[])lvDataOUT);
	            Assert.Contains("BuscarPathProgramaArreglo {\"PRG01\",\"PRG02\"},\"par\",\"A\",\"ana\"", vSalida.ToString());
	        }

	        [Fact]
	        public void EjecutarSQL_Datos()
	        {
	            object lvDataOUT;
	            string lvError;
	            // EjecutarSQL returns the number of values and echoes them with an empty error.
	            Assert.Equal(2, Conectar("ana").EjecutarSQL(new object[] { "SELECT 1", 5 }, out lvDataOUT, out lvError));
	            Assert.Equal(new object[] { "SELECT 1", 5 }, (object[])lvDataOUT);
	            Assert.Equal("", lvError);
	        }

	        [Fact]
	        public void FallaDelServidor_LlegaComoCOMException()
	        {
	            KNmPauen lvServidor = new KNmPauen();
	            lvServidor.Set_Appserver("localhost", vPuerto.ToString());
	            // No ProgramLogin on this client, so Registrar throws a FaultException; its
	            // message is expected to arrive unchanged in a COMException.
	            COMException lvError = Assert.Throws<COMException>(() => lvServidor.GenerarRMT(new object[] { "x" }));
	            Assert.Equal("No hay sesion iniciada en el servidor", lvError.Message);
	        }

	        [Fact]
	        public void Reconexion_ReintentaConLoginGuardado()
	        {
	            KNmPauen lvServidor = Conectar("ana");
	            int lvCuenta;
	            object lvParams = DBNull.Value;
	            object lvOwner = null;
	            // The session made by Conectar is dropped; the call can only succeed, as expected,
	            // if the client logs in again as "ana" and resends it, since Registrar refuses
	            // calls in a session without a login.
	            Reiniciar();
	            // Expected text: "Prov", Count 1, Options 0, "SELECT", DBNull Params as {""}, null
	            // OwnerData.
	            Assert.Equal("\"Prov\",1,0,\"SELECT\",{\"\"},null", lvServidor.AS_GetRecords("Prov", 1, out lvCuenta, 0, "SELECT", ref lvParams, ref lvOwner));
	        }

	        [Fact]
	        public void Reconexion_LoginRechazado()
	        {
	            KNmPauen lvServidor = Conectar("");
	            int lvRecs;
	            object lvParams = DBNull.Value;
	            object lvOwner = null;
	            Reiniciar();
	            // The kept login has an empty user, so the new login on reconnection returns 1 and
	            // its error text is expected as the message.
	            COMException lvError = Assert.Throws<COMException>(() => lvServidor.AS_GetRecords("Prov", 1, out lvRecs, 0, "SELECT", ref lvParams, ref lvOwner));
	            Assert.Equal("Usuario o clave vacios", lvError.Message);
	        }

	        [Fact]
	        public void SinReintento_MensajeDeInactividad()
	        {
	            string lvInactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
	            KNmPauen lvGeneric = Conectar("ana");
	            KNmPauen lvFecha = Conectar("ana");
	            KNmPauen lvUpdates = Conectar("ana");
	            KNmPauen lvSQL = Conectar("ana");
	            object lvDataOUT;
	            string lvError;
	            int lvCuenta;
	            object lvOwner = null;
	            // All four clients connected before the restart, so each call meets a dropped
	            // session, and none of these methods is expected to log in again.
	            Reiniciar();
	            // The message is the exception type name followed directly by the inactivity text
	            // for Generic and AS_ApplyUpdates, and after two spaces for BuscarFechaServidor
	            // and EjecutarSQL.
	            Assert.Equal("System.TimeoutException" + lvInactividad, Assert.Throws<COMException>(() => lvGeneric.Generic(DBNull.Value, out lvDataOUT)).Message);
	            Assert.Equal("System.TimeoutException  " + lvInactividad, Assert.Throws<COMException>(() => lvFecha.BuscarFechaServidor()).Message);
	            // The server may already have applied the delta or run the statement: no second send.
	            Assert.Equal("System.TimeoutException" + lvInactividad, Assert.Throws<COMException>(() => lvUpdates.AS_ApplyUpdates("Prov", new byte[] { 1 }, 0, out lvCuenta, ref lvOwner)).Message);
	            Assert.Equal("System.TimeoutException  " + lvInactividad, Assert.Throws<COMException>(() => lvSQL.EjecutarSQL(new object[] { "INSERT" }, out lvDataOUT, out lvError)).Message);
	        }

	        [Fact]
	        public void AS_DataRequest_ValorNoArreglo_InvalidCast()
	        {
	            // A string is neither an array nor DBNull; the expected failure is
	            // InvalidCastException, not COMException.
	            Assert.Throws<InvalidCastException>(() => Conectar("ana").AS_DataRequest("Prov", "texto"));
	        }

	        [Fact]
	        public void Dispose_LlamadaPosteriorFalla()
	        {
	            KNmPauen lvServidor = Conectar("ana");
	            lvServidor.Dispose();
	            // After Dispose any further call is expected to fail with COMException.
	            Assert.Throws<COMException>(() => lvServidor.BuscarFechaServidor());
	        }
	    }
}
