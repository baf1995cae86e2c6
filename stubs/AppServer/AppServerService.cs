// Stand-in for the Kactus application server's service: each call computes its answer
// from its input against the host's SQLite database; sign-in checks no password.
namespace AppServer
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Linq;
    using System.ServiceModel;
    using KBpPcevaBD.ServiceReference;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServerService : IAppServerService
    {
        private string usuario;
        private string empresa;

        public void ActualizarSalidas(string pStCodProg)
        {
            this.Ejecutar("insert into salidas (programa, usuario) values (?, ?)", new object[] { pStCodProg, this.usuario }, c => c.ExecuteNonQuery());
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            List<object> errores = new List<object>();
            foreach (object[] fila in (object[]) Delta)
            {
                try
                {
                    this.Ejecutar("insert into " + ProviderName + " values (" + string.Join(", ", fila.Select(v => "?")) + ")", fila, c => c.ExecuteNonQuery());
                }
                catch (FaultException exception)
                {
                    errores.Add(exception.Message);
                }
            }
            ErrorCount = errores.Count;
            return errores.Count == 0 ? null : errores.ToArray();
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            object[] datos = string.IsNullOrEmpty((string) Data[0]) ? new object[] { "select count(*) from " + ProviderName } : Data;
            return this.Consultar(datos).Cast<object[]>().Select(f => f[0]).FirstOrDefault();
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            this.Ejecutar(CommandText, Params as object[] ?? new object[] { Params }, c => c.ExecuteNonQuery());
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            return this.Columnas(ProviderName);
        }

        public object AS_GetProviderNames()
        {
            return string.Join(",", this.Consultar(new object[] { "select name from sqlite_master where type = 'table' order by name" }).Cast<object[]>().Select(f => f[0]));
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            List<object> filas = string.IsNullOrEmpty(CommandText) ? this.Consultar(new object[] { "select * from " + ProviderName }) : this.Ejecutar(CommandText, Params, Leer);
            object[] resultado = (Count == -1 ? filas : filas.Take(Count)).ToArray();
            RecsOut = resultado.Length;
            return resultado;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return this.Ejecutar("select * from " + ProviderName + " where " + this.Columnas(ProviderName)[0] + " = ?", new object[] { Row }, Leer).FirstOrDefault();
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            this.empresa = (string) pDataIN[0];
        }

        public DateTime BuscarFechaServidor()
        {
            return DateTime.Now;
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = pArrPrograma.Select(codigo => (object) (this.empresa + "/" + codigo + ".exe")).ToArray();
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            try
            {
                pDataOUT = this.Consultar(pDataIN).ToArray();
                pStError = "";
                return 0;
            }
            catch (FaultException exception)
            {
                pDataOUT = null;
                pStError = exception.Message;
                return 1;
            }
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = this.Consultar(pDataIN).ToArray();
            return pDataOUT.Length;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            return this.Ejecutar((string) pDataIN[0], pDataIN.Skip(1), c => c.ExecuteNonQuery());
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            this.usuario = pDataIN.Length > 0 ? pDataIN[0] as string : null;
            if (string.IsNullOrEmpty(this.usuario))
            {
                pDataOUT = null;
                pStError = "Usuario no informado";
                return 1;
            }
            pDataOUT = new object[] { this.usuario };
            pStError = "";
            return 0;
        }

        private static List<object> Leer(DbCommand command)
        {
            List<object> filas = new List<object>();
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    object[] fila = new object[reader.FieldCount];
                    reader.GetValues(fila);
                    filas.Add(fila.Select(v => v is DBNull ? null : v).ToArray());
                }
            }
            return filas;
        }

        private object[] Columnas(string ProviderName)
        {
            return this.Consultar(new object[] { "pragma table_info(" + ProviderName + ")" }).Cast<object[]>().Select(f => f[1]).ToArray();
        }

        private List<object> Consultar(object[] datos)
        {
            return this.Ejecutar((string) datos[0], datos.Skip(1), Leer);
        }

        private T Ejecutar<T>(string sql, IEnumerable<object> parametros, Func<DbCommand, T> accion)
        {
            try
            {
                using (DbCommand command = ((AppServerHost) OperationContext.Current.Host).Database.CreateCommand())
                {
                    command.CommandText = sql;
                    foreach (object valor in parametros)
                    {
                        DbParameter parametro = command.CreateParameter();
                        parametro.Value = valor;
                        command.Parameters.Add(parametro);
                    }
                    return accion(command);
                }
            }
            catch (Exception exception)
            {
                throw new FaultException(exception.Message);
            }
        }
    }
}
