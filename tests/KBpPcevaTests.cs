/*
 * Runs the KBpPceva component against a live AppServerHost on a loopback port. xUnit builds a
 * fresh instance per test, so each test gets its own server and a component already signed in as
 * "ana" by the base class. The tests cover sign-in, the company prefix on program paths, server
 * time, SQL with positional parameters and reconnection. Failures are expected in two forms: login
 * and EjecutarSQL return 1 with the message in their out string, while Generic and calls after
 * Dispose throw COMException.
 */
namespace KBpPcevaBD.Tests
{
    using System;
    using System.Runtime.InteropServices;
    using AppServer;
    using Xunit;

    public class KBpPcevaTests : ServidorEnPrueba
    {
        [Fact]
        public void ProgramLogin_DevuelveElUsuario()
        {
            object datos;
            string error;
            // Only the user name is expected back, not the password.
            Assert.Equal(0, this.componente.ProgramLogin(new object[] { "luis", "clave" }, out datos, out error));
            Assert.Equal(new object[] { "luis" }, datos);
        }

        [Fact]
        public void ProgramLogin_SinUsuarioDevuelveUnoYElTexto()
        {
            object datos;
            string error;
            Assert.Equal(1, this.componente.ProgramLogin(new object[] { "" }, out datos, out error));
            Assert.Equal("Usuario no informado", error);
        }

        [Fact]
        public void ProgramLogin_SinServidorDevuelveUnoYElTexto()
        {
            object datos;
            string error;
            // Abort drops the server without a graceful close, so nothing answers the next call.
            // The test expects a 1 and some message rather than an exception.
            this.servidor.Abort();
            Assert.Equal(1, this.componente.ProgramLogin(new object[] { "luis", "clave" }, out datos, out error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void BuscarPathProgramaArreglo_UsaLaEmpresaAsignada()
        {
            object rutas;
            this.componente.AsignaEmpresa(new object[] { "ACME" });
            // Each program code is expected to become the assigned company, a slash, the code and
            // .exe, so NM001 gives ACME/NM001.exe.
            this.componente.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "", "U", "ana", out rutas);
            Assert.Equal(new object[] { "ACME/NM001.exe", "ACME/NM002.exe" }, rutas);
        }

        [Fact]
        public void BuscarFechaServidor_DaLaHoraDelServidor()
        {
            // The server runs in the same process, so its clock should fall within a minute either
            // side of the test's.
            Assert.InRange(this.componente.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidas_RegistraProgramaYUsuario()
        {
            this.componente.ActualizarSalidas("NM001");
            // The user ana comes from the sign-in done in the base class constructor.
            Assert.Equal(new object[] { new object[] { "NM001", "ana" } }, this.Filas("select programa, usuario from salidas"));
        }

        [Fact]
        public void EjecutarSQL_DevuelveLasFilasConSusParametros()
        {
            // SQLite returns integers as 64-bit longs, so 41 + 1 compares as 42L. A SQL null is
            // expected as null rather than DBNull.
            Assert.Equal(new object[] { new object[] { 42L, "x" }, new object[] { 7L, null } }, this.Filas("select ? + 1, ? union all select 7, null", 41, "x"));
        }

        [Fact]
        public void EjecutarSQL_RechazadaDevuelveUnoYElMensaje()
        {
            object datos;
            string error;
            Assert.Equal(1, this.componente.EjecutarSQL(new object[] { "select * from nada" }, out datos, out error));
            Assert.Contains("no such table: nada", error);
        }

        [Fact]
        public void GenerarRMT_DevuelveLosRegistrosAfectados()
        {
            // A create statement affects no rows, giving 0. The insert affects 2 rows, with the
            // trailing array elements bound in order to the ? marks.
            Assert.Equal(0, this.componente.GenerarRMT(new object[] { "create table t (id integer)" }));
            Assert.Equal(2, this.componente.GenerarRMT(new object[] { "insert into t values (?), (?)", 1, 2 }));
        }

        [Fact]
        public void Generic_DevuelveFilasYSuCuenta()
        {
            object filas;
            // The return value is the row count, and union removes duplicates; 1 and 2 are
            // distinct, so 2 rows.
            Assert.Equal(2, this.componente.Generic(new object[] { "select ? union select 2", 1 }, out filas));
            Assert.Equal(new object[] { new object[] { 1L }, new object[] { 2L } }, filas);
        }

        [Fact]
        public void Generic_FallosLleganComoCOMExceptionConElMensajeDelServidor()
        {
            object filas;
            Assert.Contains("no such table: nada", Assert.Throws<COMException>(() => this.componente.Generic(new object[] { "select * from nada" }, out filas)).Message);
            // Passing DBNull.Value in place of the array is expected to reach the server as an
            // empty statement and fail with that message.
            Assert.Contains("Empty SQL statement", Assert.Throws<COMException>(() => this.componente.Generic(DBNull.Value, out filas)).Message);
        }

        [Fact]
        public void EjecutarSQL_TrasPerderElServidorReconectaEIngresaDeNuevo()
        {
            // The first query proves the session works before the host is closed and restarted on
            // the same port with a new, empty in-memory database.
            this.Filas("select 1");
            this.servidor.Close();
            this.servidor = AppServerHost.Start(this.puerto);
            // The component is expected to reconnect and sign in again without being told to. The
            // salidas row showing ana proves the user name reached the new per-session service.
            Assert.Equal(new object[] { new object[] { 1L } }, this.Filas("select 1"));
            this.componente.ActualizarSalidas("NM001");
            Assert.Equal(new object[] { new object[] { "ana" } }, this.Filas("select usuario from salidas"));
        }

        [Fact]
        public void TrasDisposeLasLlamadasFallan()
        {
            this.componente.Dispose();
            Assert.Throws<COMException>(() => this.componente.BuscarFechaServidor());
        }
    }
}
