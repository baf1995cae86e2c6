/*
 * Starts a server on a free port and signs a component in as ana for each test. Dispose tears both
 * down after every test, since xUnit disposes each test class instance.
 */
namespace KBpPcevaBD.Tests
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using AppServer;

    // Hosts the stand-in server on a free loopback port and logs a KBpPceva into it.
    public abstract class ServidorEnPrueba : IDisposable
    {
        protected readonly KBpPceva componente = new KBpPceva();
        protected readonly int puerto;
        /// <summary>
        /// Not readonly, because a test may replace it with a host restarted on the same port.
        /// </summary>
        protected AppServerHost servidor;

        protected ServidorEnPrueba()
        {
            // Port 0 asks the system for a free port. The listener is stopped at once so
            // AppServerHost can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            this.puerto = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            this.servidor = AppServerHost.Start(this.puerto);
            this.componente.Set_Appserver("localhost", this.puerto.ToString());
            object datos;
            string error;
            this.componente.ProgramLogin(new object[] { "ana", "clave" }, out datos, out error);
        }

        public void Dispose()
        {
            this.componente.Dispose();
            // Abort, not Close, so teardown does not wait for open sessions to end.
            this.servidor.Abort();
        }

        protected object[] Filas(string sql, params object[] parametros)
        {
            // Builds the array EjecutarSQL expects, with the statement first and then its
            // parameters. For example, Filas("select ?", 1) sends ["select ?", 1].
            object[] datos = new object[parametros.Length + 1];
            datos[0] = sql;
            parametros.CopyTo(datos, 1);
            object filas;
            string error;
            // Asserting success makes a failing query fail the test at once. The rows come back as
            // an object array of row arrays.
            Xunit.Assert.Equal(0, this.componente.EjecutarSQL(datos, out filas, out error));
            return (object[]) filas;
        }
    }
}
