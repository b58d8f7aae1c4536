/*
 * Declares data access for sent statements: lookup by id, by SMEV question id or by an id list,
 * creation of a new object, and preparation of StatementForSendDTO items for sending.
 */
using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.EPGU;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public interface IEPGUSentStatementDAO
    {
        EPGUSentStatement GetById(Int64 id);
        /// <summary>
        /// Returns a list, since one SMEV question id can match several records.
        /// </summary>
        List<EPGUSentStatement> GetBySmevQuestionId(Int64 smevQuestionId);
        /// <summary>
        /// The start date is nullable, so callers may pass none.
        /// </summary>
        List<StatementForSendDTO> PrepareStatementListForSend(DateTime? fromDate);
        EPGUSentStatement Create();
        List<EPGUSentStatement> GetListByIds(List<long> idList);
    }
}
