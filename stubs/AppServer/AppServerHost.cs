// Stand-in for the Kactus application server: hosts AppServerService over net.tcp
// with one in-memory SQLite database for the host's life.
namespace AppServer
{
    using System.Data.Common;
    using System.ServiceModel;
    using System.ServiceModel.Description;
    using KactusDiscovery;
    using KBpPcevaBD.ServiceReference;

    public class AppServerHost : ServiceHost
    {
        private AppServerHost() : base(typeof(AppServerService))
        {
            this.Database = DbProviderFactories.GetFactory("Mono.Data.Sqlite").CreateConnection();
            this.Database.ConnectionString = "Data Source=:memory:";
            this.Database.Open();
        }

        public DbConnection Database { get; private set; }

        public static AppServerHost Start(int port)
        {
            AppServerHost host = new AppServerHost();
            ServiceEndpoint endpoint = host.AddServiceEndpoint(typeof(IAppServerService), new NetTcpBinding(SecurityMode.Transport), "net.tcp://localhost:" + port + "/");
            KnownTypesSerializerBehavior.Apply(endpoint);
            using (DbCommand command = host.Database.CreateCommand())
            {
                command.CommandText = "create table salidas (programa text, usuario text)";
                command.ExecuteNonQuery();
            }
            host.Open();
            return host;
        }
    }
}
