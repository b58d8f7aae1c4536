/*
 * Holds one Entity Framework context for a unit of work, with a model of every concrete
 * DomainObject subclass in DomainObject's assembly, each in a table named after the class plus
 * "Set". Entity sets, raw SQL queries and commands, and both save methods all go through that one
 * context, so they share its connection and tracked changes. Raw SQL arguments are not sent as
 * parameters: BuildQueryString writes them into the text as literals. Dispose disposes the
 * context.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Единица работы над контекстом EF
    /// </summary>
    public abstract class UnitOfWorkBase : IDisposable
    {
        private readonly DbContext _context;

        protected UnitOfWorkBase(string connectionString, bool lazyLoadingEnabled = true)
        {
            _context = new ModelContext(connectionString);
            // With false, navigation properties are not loaded on access and must be loaded
            // explicitly.
            _context.Configuration.LazyLoadingEnabled = lazyLoadingEnabled;
        }

        public DbSet<T> DbSet<T>() where T : class
        {
            return _context.Set<T>();
        }

        /// <summary>
        /// Подставляет аргументы {n} в запрос как литералы SQL
        /// </summary>
        public string BuildQueryString(string sql, params object[] args)
        {
            // Without arguments the text is returned unformatted, so its braces need no doubling.
            if (args == null || args.Length == 0)
                return sql;
            // With arguments, literal braces must be doubled; ("Name = {0} AND Id = {1}",
            // "O'Neil", 5) gives "Name = N'O''Neil' AND Id = 5".
            return string.Format(sql, args.Select(ToSqlLiteral).ToArray());
        }

        public IEnumerable<T> ExecuteQuery<T>(string sql, params object[] args)
        {
            return _context.Database.SqlQuery<T>(BuildQueryString(sql, args));
        }

        /// <summary>
        /// Выполняет уже готовый текст запроса
        /// </summary>
        public IEnumerable<T> ExecuteQueryWithoutBuildQuery<T>(string sql)
        {
            return _context.Database.SqlQuery<T>(sql);
        }

        public int ExecuteCommand(string sql, params object[] args)
        {
            return _context.Database.ExecuteSqlCommand(BuildQueryString(sql, args));
        }

        public int SaveChanges()
        {
            return _context.SaveChanges();
        }

        /// <summary>
        /// Сохраняет изменения без проверки сущностей
        /// </summary>
        public int SaveChangesWithoutCheck()
        {
            _context.Configuration.ValidateOnSaveEnabled = false;
            try
            {
                return _context.SaveChanges();
            }
            finally
            {
                // Set back to true even when the save throws, so later saves validate again.
                _context.Configuration.ValidateOnSaveEnabled = true;
            }
        }

        public void Dispose()
        {
            _context.Dispose();
        }

        private static string ToSqlLiteral(object value)
        {
            if (value == null)
                return "NULL";
            if (value is string)
                return "N'" + ((string)value).Replace("'", "''") + "'";
            if (value is DateTime)
                return "'" + ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
            if (value is bool)
                return (bool)value ? "1" : "0";
            // Invariant culture keeps 1.5 as "1.5" under cultures with a decimal comma.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Модель: все классы предметной области сборки, таблица класса — &lt;Класс&gt;Set
        /// </summary>
        private class ModelContext : DbContext
        {
            static ModelContext()
            {
                // With no initializer, EF neither creates nor checks the database, so the schema
                // must already exist.
                Database.SetInitializer<ModelContext>(null);
            }

            public ModelContext(string connectionString)
                : base(connectionString)
            {
            }

            protected override void OnModelCreating(DbModelBuilder modelBuilder)
            {
                foreach (var type in typeof(DomainObject).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(DomainObject)) && !t.IsAbstract))
                    modelBuilder.RegisterEntityType(type);
                modelBuilder.Types().Configure(c => c.ToTable(c.ClrType.Name + "Set"));
            }
        }
    }
}
