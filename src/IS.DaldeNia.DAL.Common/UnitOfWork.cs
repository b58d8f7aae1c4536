using System;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Common
{
    /// <summary>
    /// Единица работы с базой ДальдеНии; строка подключения — из переменной окружения DALDENIA_CONNECTION_STRING
    /// </summary>
    public class UnitOfWork : UnitOfWorkBase
    {
        public const string ConnectionStringVariable = "DALDENIA_CONNECTION_STRING";

        public UnitOfWork()
            : base(Environment.GetEnvironmentVariable(ConnectionStringVariable))
        {
        }

        /// <param name="lazyLoadingEnabled">Подгружать связи при обращении к ним</param>
        public UnitOfWork(bool lazyLoadingEnabled)
            : base(Environment.GetEnvironmentVariable(ConnectionStringVariable), lazyLoadingEnabled)
        {
        }
    }
}
