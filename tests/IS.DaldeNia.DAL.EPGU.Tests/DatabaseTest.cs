/*
 * Base for the EPGU DAL tests: the constructor prepares the database of a fixed local connection
 * string, puts that string into the environment variable named by
 * UnitOfWork.ConnectionStringVariable, opens one UnitOfWork for the derived test and resets the
 * static Current context. Helpers insert status types, region options, statuses, service types and
 * statements with commands whose {n} placeholders take the value arguments, and read new ids back
 * as MAX(Id). Dispose releases the unit of work; test parallelization is disabled for the assembly
 * because all tests share this database and Current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using SqlServerStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Каждый тест — на своей свежей базе заменителя SQL Server
    /// </summary>
    public abstract class DatabaseTest : IDisposable
    {
        protected readonly UnitOfWork _unitOfWork;
        protected readonly EPGUStatementStatusTypeDAO _dao;

        protected DatabaseTest()
        {
            const string connectionString = "Data Source=(local);Initial Catalog=DaldeNiaTest;Integrated Security=True";
            SqlServer.CreateDatabase(connectionString);
            // Set before the parameterless UnitOfWork is created, after the database is prepared.
            Environment.SetEnvironmentVariable(UnitOfWork.ConnectionStringVariable, connectionString);
            _unitOfWork = new UnitOfWork();
            _dao = new EPGUStatementStatusTypeDAO(_unitOfWork);
            // Current is static, so values a previous test set, such as region 50 or an inspector,
            // would otherwise carry over.
            Current.RegionCode = 0;
            Current.InspectorateCode = 0;
            Current.WorkplaceCode = 0;
            Current.Inspectorate_Id = null;
            Current.Inspector = null;
        }

        /// <summary>
        /// Each id gets the name "Статус " plus the id, with every other column null.
        /// </summary>
        protected void StatusTypes(params long[] ids)
        {
            foreach (var id in ids)
                StatusType(id, "Статус " + id);
        }

        /// <summary>
        /// Omitted arguments are written as NULL columns.
        /// </summary>
        protected void StatusType(long id, string name, int? code = null, int? reasonCode = null, string prefixCode = null, bool? isNewModel = null, long? serviceType = null, int? orderNumber = null)
        {
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUStatementStatusTypeSet (Id, Name, Code, ReasonCode, PrefixCode, IsNewModel, EPGUServiceType_Id, OrderNumber) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7})",
                id, name, code, reasonCode, prefixCode, isNewModel, serviceType, orderNumber);
        }

        protected void Option(long id, string valueData)
        {
            _unitOfWork.ExecuteCommand("INSERT INTO RegionOptionSet (Id, ValueData) VALUES ({0}, {1})", id, valueData);
        }

        /// <summary>
        /// Tests pass status type ids as statusCode, and the register tests resolve codes such as
        /// 1040 through that type.
        /// </summary>
        protected void Status(string pguId, long statusCode, DateTime date, string note = null)
        {
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUStatementStatusSet (Object_Id, StatusCode, StatusChangeDate, Note) VALUES ({0}, {1}, {2}, {3})", pguId, statusCode, date, note);
        }

        protected void ServiceType(long id, string serviceCode, int regionCode, long? serviceGroup = null, string name = null, long? paidActionType = null)
        {
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUServiceTypeSet (Id, ServiceCode, RegionCode, ServiceGroup, Name, PaidActionType_Id) VALUES ({0}, {1}, {2}, {3}, {4}, {5})",
                id, serviceCode, regionCode, serviceGroup, name, paidActionType);
        }

        /// <summary>
        /// Заявление на регистрацию ТС; возвращает его Id
        /// </summary>
        protected long CarRegistration(string pguId, DateTime? statementDate = null, long? serviceType = null, bool notFromPortal = false, int? inspectorate = null,
            int? createdInspectorate = null, string customClaimNumber = null, decimal? leftImplementationPeriod = null, string delo = null)
        {
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUCarRegistrationStatementSet (PguId, StatementDate, EPGUServiceType_Id, NotFromPortal, Inspectorate, CreatedInspectorate, CustomClaimNumber, LeftImplementationPeriod, Delo) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8})",
                pguId, statementDate, serviceType, notFromPortal, inspectorate, createdInspectorate, customClaimNumber, leftImplementationPeriod, delo);
            // MAX(Id) identifies the new row only while each insert receives a higher Id than all
            // existing rows.
            return _unitOfWork.ExecuteQuery<long>("SELECT MAX(Id) FROM EPGUCarRegistrationStatementSet").Single();
        }

        /// <summary>
        /// Вставляет строку и возвращает её Id
        /// </summary>
        protected long Insert(string table, string columns, params object[] values)
        {
            // One placeholder per value is generated, so columns and values must match in count:
            // three values give VALUES ({0}, {1}, {2}). When the caller supplies Id itself, the
            // returned MAX(Id) is the highest Id in the table, not necessarily the inserted row.
            _unitOfWork.ExecuteCommand("INSERT INTO " + table + " (" + columns + ") VALUES (" + string.Join(", ", values.Select((x, i) => "{" + i + "}")) + ")", values);
            return _unitOfWork.ExecuteQuery<long>("SELECT MAX(Id) FROM " + table).Single();
        }

        /// <summary>
        /// Заявление таблицы table с делом "D-" + pguId и состоянием status на дату заявления; возвращает его Id
        /// </summary>
        protected long Statement(string table, string pguId, DateTime date, long serviceType, long status = 1, bool notFromPortal = false, int inspectorate = 12)
        {
            // The "D-" case number is what report queries can filter on, as the claim commission
            // report test does.
            var id = Insert(table, "PguId, StatementDate, EPGUServiceType_Id, NotFromPortal, Inspectorate, Delo", pguId, date, serviceType, notFromPortal, inspectorate, "D-" + pguId);
            Status(pguId, status, date);
            return id;
        }

        protected static long[] Ids<T>(IEnumerable<T> items) where T : DomainObject
        {
            // Sorted ascending so comparisons don't depend on query order.
            return items.Select(x => x.Id).OrderBy(x => x).ToArray();
        }

        /// <summary>
        /// Virtual so a derived test can release its own resources before the unit of work is
        /// disposed.
        /// </summary>
        public virtual void Dispose()
        {
            _unitOfWork.Dispose();
        }
    }
}
