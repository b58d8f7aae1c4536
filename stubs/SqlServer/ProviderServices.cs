// Заменитель SQL Server (stand-in): службы провайдера EF6. Манифест и текст команд — от SqlProviderServices
// (T-SQL, токен "2008"), команда исполняется в SQLite.
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.SqlServer;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    internal class ProviderServices : DbProviderServices
    {
        public static readonly ProviderServices Instance = new ProviderServices();

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            // Fixed token; SqlProviderServices reads it from the connected server's version.
            return "2008";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return SqlProviderServices.Instance.GetProviderManifest(manifestToken);
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return new CommandDefinition(SqlProviderServices.Instance.CreateCommandDefinition(providerManifest, commandTree));
        }

        private class CommandDefinition : DbCommandDefinition
        {
            private readonly DbCommandDefinition _sqlServer;

            public CommandDefinition(DbCommandDefinition sqlServer)
            {
                _sqlServer = sqlServer;
            }

            public override DbCommand CreateCommand()
            {
                var source = _sqlServer.CreateCommand();
                var command = new SqliteCommand(source.CommandText);
                foreach (DbParameter parameter in source.Parameters)
                    command.Parameters.Add(new SqliteParameter(parameter.ParameterName, parameter.Value) { Direction = parameter.Direction });
                return command;
            }
        }
    }
}
