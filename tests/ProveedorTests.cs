/*
 * Exercises the AS_ provider calls of KBpPceva on a clientes table that the constructor builds for
 * each test, with ids 1 to 3 named a, b and c. The database also holds the salidas table the host
 * creates at start, so both appear among the provider names. A field owner value is passed by ref
 * to each call.
 */
namespace KBpPcevaBD.Tests
{
    using System;
    using Xunit;

    public class ProveedorTests : ServidorEnPrueba
    {
        /// <summary>
        /// Passed by ref into the AS_ calls; AS_GetRecords checks it is still "owner" afterward.
        /// </summary>
        private object owner = "owner";

        public ProveedorTests()
        {
            // GenerarRMT runs each statement with no parameters, so it serves here for plain DDL
            // and inserts.
            this.componente.GenerarRMT(new object[] { "create table clientes (id integer primary key, nombre text)" });
            this.componente.GenerarRMT(new object[] { "insert into clientes values (1, 'a'), (2, 'b'), (3, 'c')" });
        }

        [Fact]
        public void AS_GetProviderNames_DaLasTablas()
        {
            // The table names are expected sorted by name and joined with commas into one string.
            Assert.Equal("clientes,salidas", this.componente.AS_GetProviderNames());
        }

        [Fact]
        public void AS_GetRecords_ConsultaConParametrosHastaCount()
        {
            int recsOut;
            object parametros = new object[] { 1 };
            // Count 1 caps the result: ids 2 and 3 both match id > 1, but the test expects only b,
            // so recsOut is 1.
            object filas = this.componente.AS_GetRecords("clientes", 1, out recsOut, 0, "select nombre from clientes where id > ?", ref parametros, ref this.owner);
            Assert.Equal(new object[] { new object[] { "b" } }, filas);
            Assert.Equal(1, recsOut);
            Assert.Equal("owner", this.owner);
        }

        [Fact]
        public void AS_GetRecords_SinParametrosNiComandoDaTodoElProveedor()
        {
            int recsOut;
            object parametros = DBNull.Value;
            // Count -1 means no limit, and a null command text falls back to every row of the
            // provider, so all three rows are counted.
            this.componente.AS_GetRecords("clientes", -1, out recsOut, 0, null, ref parametros, ref this.owner);
            Assert.Equal(3, recsOut);
        }

        [Fact]
        public void AS_ApplyUpdates_InsertaYCuentaLosRechazos()
        {
            int errores;
            // Id 4 inserts, but id 1 breaks the primary key, so one error is counted and its
            // message mentions a constraint. The good row from the same delta is still kept.
            object mensajes = this.componente.AS_ApplyUpdates("clientes", new object[] { new object[] { 4, "d" }, new object[] { 1, "x" } }, -1, out errores, ref this.owner);
            Assert.Equal(1, errores);
            Assert.Contains("constraint", (string) ((object[]) mensajes)[0], StringComparison.OrdinalIgnoreCase);
            Assert.Equal(new object[] { new object[] { "d" } }, this.Filas("select nombre from clientes where id = 4"));
            // With no rejected rows the result is expected to be DBNull.Value rather than an empty
            // array.
            Assert.Equal(DBNull.Value, this.componente.AS_ApplyUpdates("clientes", new object[] { new object[] { 5, "e" } }, -1, out errores, ref this.owner));
        }

        [Fact]
        public void AS_GetParams_DaLasColumnas()
        {
            // The column names are expected in table order.
            Assert.Equal(new object[] { "id", "nombre" }, this.componente.AS_GetParams("clientes", ref this.owner));
        }

        [Fact]
        public void AS_RowRequest_DaLaFilaDeLaClave()
        {
            // The row is looked up by the first column, id, so key 2 gives the whole row with the
            // id as a long.
            Assert.Equal(new object[] { 2L, "b" }, this.componente.AS_RowRequest("clientes", 2, 0, ref this.owner));
        }

        [Fact]
        public void AS_DataRequest_DaElPrimerValorOLaCuentaDelProveedor()
        {
            // With a statement, the first column of the first row comes back.
            Assert.Equal("c", this.componente.AS_DataRequest("clientes", new object[] { "select nombre from clientes where id = ?", 3 }));
            // With DBNull.Value, the provider's row count comes back instead: 3, as a long.
            Assert.Equal(3L, this.componente.AS_DataRequest("clientes", DBNull.Value));
        }

        [Fact]
        public void AS_Execute_EjecutaConSusParametros()
        {
            object parametros = new object[] { "z", 1 };
            // The ? marks bind in array order, so "z" goes to nombre and 1 to id.
            this.componente.AS_Execute("clientes", "update clientes set nombre = ? where id = ?", ref parametros, ref this.owner);
            Assert.Equal(new object[] { new object[] { "z" } }, this.Filas("select nombre from clientes where id = 1"));
        }
    }
}
