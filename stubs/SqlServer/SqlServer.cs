// Заменитель SQL Server (stand-in): SQLite вместо сервера. Библиотека пишет SQL для SQL Server и не знает об этой папке;
// EF6 переключается сюда через DbConfiguration.Loaded: фабрика подключений, фабрика провайдера и службы провайдера
// с именем System.Data.SqlClient. Генерация SQL остаётся за SqlProviderServices, текст переводится в TSqlRewriter.
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.Entity.Infrastructure.Interception;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public static class SqlServer
    {
        internal const string InvariantName = "System.Data.SqlClient";

        private static bool _installed;

        /// <summary>
        /// Подменяет SQL Server в EF6; вызывается до первого обращения к EF
        /// </summary>
        public static void Install()
        {
            if (_installed)
                return;
            _installed = true;
            DbConfiguration.Loaded += (sender, args) =>
            {
                args.ReplaceService<IDbConnectionFactory>((service, key) => new ConnectionFactory());
                args.AddDependencyResolver(new SingletonDependencyResolver<DbProviderFactory>(SqliteFactory.Instance, InvariantName), true);
                args.AddDependencyResolver(new SingletonDependencyResolver<DbProviderServices>(ProviderServices.Instance, InvariantName), true);
                args.AddDependencyResolver(new SingletonDependencyResolver<IProviderInvariantName>(new ProviderName(), SqliteFactory.Instance), true);
            };
            DbInterception.Add(new TSqlRewriter());
        }

        /// <summary>
        /// Создаёт пустую базу по строке подключения SQL Server из Database/schema.sql
        /// </summary>
        public static void CreateDatabase(string connectionString)
        {
            Install();
            var file = FileFor(connectionString);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            SqliteConnection.ClearAllPools();
            File.Delete(file);
            var schema = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Database", "schema.sql"));
            using (var connection = new ConnectionFactory().CreateConnection(connectionString))
            {
                connection.Open();
                foreach (var batch in Regex.Split(schema, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    if (batch.Trim().Length == 0 || TSqlRewriter.DefineFunction(batch))
                        continue;
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = TSqlRewriter.Translate(batch);
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Файл SQLite базы: Initial Catalog строки подключения во временной папке
        /// </summary>
        private static string FileFor(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            return Path.Combine(Path.GetTempPath(), "daldenia-sqlserver-standin", builder["Initial Catalog"] + ".db");
        }

        private class ConnectionFactory : IDbConnectionFactory
        {
            public DbConnection CreateConnection(string nameOrConnectionString)
            {
                var connection = new SqliteConnection("Data Source=" + FileFor(nameOrConnectionString));
                SqlServerFunctions.Register(connection);
                return connection;
            }
        }

        private class ProviderName : IProviderInvariantName
        {
            public string Name
            {
                get { return InvariantName; }
            }
        }
    }
}
