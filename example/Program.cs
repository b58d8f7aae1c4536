using System;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU;
using SqlServerStandIn;

namespace IS.DaldeNia.Example
{
    /// <summary>
    /// Пример: база на заменителе SQL Server, типы состояний услуги 7701 (Москва), следующие состояния заявления
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var connectionString = "Data Source=(local);Initial Catalog=DaldeNiaExample;Integrated Security=True";
            // The database is created and the variable is set before the unit of work is
            // constructed. Both steps must stay ahead of the using block.
            SqlServer.CreateDatabase(connectionString);
            Environment.SetEnvironmentVariable(UnitOfWork.ConnectionStringVariable, connectionString);

            using (var unitOfWork = new UnitOfWork())
            {
                // ExecuteCommand fills placeholders {0} to {2} from its trailing arguments in
                // order. The service id 7701 is fixed in the text, so all four rows share it.
                const string insert = "INSERT INTO EPGUStatementStatusTypeSet (Id, Name, Code, EPGUServiceType_Id) VALUES ({0}, {1}, {2}, 7701)";
                unitOfWork.ExecuteCommand(insert, 770104001L, "Зарегистрировано на портале", 1040);
                unitOfWork.ExecuteCommand(insert, 770105001L, "Принято ведомством", 1050);
                unitOfWork.ExecuteCommand(insert, 770770401L, "Назначен приём", 7704);
                // Code 1030 is seeded but is not among the loop's current states. It is printed
                // only if the DAO returns it as a next state.
                unitOfWork.ExecuteCommand(insert, 770103001L, "Отказ в приёме документов", 1030);

                var dao = new EPGUStatementStatusTypeDAO(unitOfWork);
                // A null current state stands for a statement with no status yet. It is shown with
                // a fixed label instead of a GetNameById lookup.
                foreach (var current in new long?[] { null, 770104001, 770105001 })
                {
                    var name = current == null ? "(новое заявление)" : dao.GetNameById(current);
                    Console.WriteLine(name + " ->");
                    foreach (var next in dao.GetEPGUForRegion77(7701, current, null, null, null, true))
                        Console.WriteLine("    " + next.Name);
                }
            }
        }
    }
}
