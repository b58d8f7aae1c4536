/*
 * Maps account states of vehicle-registration and inspection statements to status-type codes.
 * Compared with the attraction filter, it adds InWork_ResultPrint_True with code 1070.
 */
using System.Collections.Generic;

namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// Состояния личного кабинета заявлений на регистрацию ТС и технический осмотр
    /// </summary>
    public class EPGUAccountCarOperationFilterConsts : IEPGUAccountFilter
    {
        /// <summary>
        /// Closed lists two codes: 1090, and 1060 with 1 rather than null as its second argument.
        /// An empty list, as for InWork_New, supplies no codes.
        /// </summary>
        public Dictionary<EPGUAccountStatementStatusTypeEnum, List<StatusTypeCode>> ListStatementTypes { get; } =
            new Dictionary<EPGUAccountStatementStatusTypeEnum, List<StatusTypeCode>>
            {
                { EPGUAccountStatementStatusTypeEnum.InWork_New, new List<StatusTypeCode> {  } },
                { EPGUAccountStatementStatusTypeEnum.InWork_Scan, new List<StatusTypeCode> { new StatusTypeCode(1050, null, null) } },
                { EPGUAccountStatementStatusTypeEnum.InWork_ResultPrint_True, new List<StatusTypeCode> { new StatusTypeCode(1070, null, null) } },
                { EPGUAccountStatementStatusTypeEnum.Closed, new List<StatusTypeCode> { new StatusTypeCode(1090, null, null), new StatusTypeCode(1060, 1, null) } }
            };
    }
}
