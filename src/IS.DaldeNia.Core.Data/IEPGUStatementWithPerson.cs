using System;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление с заявителем, которое может быть внесено вручную и отправлено на портал
    /// </summary>
    public interface IEPGUStatementWithPerson
    {
        long Id { get; }

        DateTime? StatementDate { get; }

        bool? NotFromPortal { get; }

        long? LastEPGUStatementStatus_Id { get; }
    }
}
