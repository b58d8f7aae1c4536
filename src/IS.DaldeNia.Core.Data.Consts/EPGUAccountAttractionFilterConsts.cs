/*
 * Maps account states of attraction-registration statements to the status-type codes that define
 * them. InWork_New has an empty list, and InWork_Scan and Closed have one code each.
 */
using System.Collections.Generic;

namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// Состояния личного кабинета заявлений на регистрацию аттракционов
    /// </summary>
    public class EPGUAccountAttractionFilterConsts : IEPGUAccountFilter
    {
        /// <summary>
        /// Each instance builds its own mutable dictionary. Using the indexer with a state that has
        /// no entry, such as All, throws KeyNotFoundException; TryGetValue handles missing states.
        /// </summary>
        public Dictionary<EPGUAccountStatementStatusTypeEnum, List<StatusTypeCode>> ListStatementTypes { get; } =
            new Dictionary<EPGUAccountStatementStatusTypeEnum, List<StatusTypeCode>>
            {
                { EPGUAccountStatementStatusTypeEnum.InWork_New, new List<StatusTypeCode> {  } },
                { EPGUAccountStatementStatusTypeEnum.InWork_Scan, new List<StatusTypeCode> { new StatusTypeCode(1050, null, null) } },
                { EPGUAccountStatementStatusTypeEnum.Closed, new List<StatusTypeCode> { new StatusTypeCode(1090, null, null) } }
            };
    }
}
