using System.Collections.Generic;

namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// Коды типов состояний заявлений, соответствующие состояниям личного кабинета
    /// </summary>
    public interface IEPGUAccountFilter
    {
        Dictionary<EPGUAccountStatementStatusTypeEnum, List<StatusTypeCode>> ListStatementTypes { get; }
    }
}
