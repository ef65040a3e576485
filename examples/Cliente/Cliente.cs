/*
 * Logs in to the application server named on the command line through KNmPauen, prints the result,
 * and only when ProgramLogin returns 0 prints the server date and sends the remaining arguments
 * through Generic, printing the count and values it returns.
 */
using System;
using KNmPauenBD;

namespace Cliente
{
	    /// <summary>
	    /// Does what the desktop client does through COM: Cliente HOST PORT USER PASSWORD [VALUE...]
	    /// </summary>
	    public class Programa
	    {
	        public static void Main(string[] args)
	        {
	            KNmPauen lvServidor = new KNmPauen();
	            lvServidor.Set_Appserver(args[0], args[1]);
	            object lvDataOUT;
	            string lvTxtError;
	            int lvRet = lvServidor.ProgramLogin(new object[] { args[2], args[3] }, out lvDataOUT, out lvTxtError);
	            Console.WriteLine("ProgramLogin: " + lvRet + " " + lvTxtError);
	            if (lvRet == 0)
	            {
	                Console.WriteLine("BuscarFechaServidor: " + lvServidor.BuscarFechaServidor());
	                // Takes every argument after the password, so exactly four arguments send an
	                // empty array; "Cliente h 8000 ana clave a b" sends {"a","b"}.
	                object[] lvValores = new object[args.Length - 4];
	                Array.Copy(args, 4, lvValores, 0, lvValores.Length);
	                lvRet = lvServidor.Generic(lvValores, out lvDataOUT);
	                Console.WriteLine("Generic: " + lvRet + " " + string.Join(",", (object[])lvDataOUT));
	            }
	            lvServidor.Dispose();
	        }
	    }
}
