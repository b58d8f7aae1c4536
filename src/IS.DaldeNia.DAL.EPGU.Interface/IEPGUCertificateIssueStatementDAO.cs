/*
 * Declares data access for certificate issue statements, extending the generic lookup by PGU id
 * with batch fetch by an id list, custom number and PGU id generation, mapping a PGU id to a
 * record id, answer updates, and recording of deprivation results.
 */
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU.Interface
{
    public interface IEPGUCertificateIssueStatementDAO : IEPGUStatementDAO<EPGUCertificateIssueStatement>
    {
        List<EPGUCertificateIssueStatement> GetByListIds(List<long> ids);

        string GetCustomNumber();
        long GetEPGUCertificateIssueStatementPguId();
        /// <summary>
        /// Returns long?, so callers must handle the case of no id.
        /// </summary>
        long? GetIdByPguId(string pguId);
        void UpdateAnswerByPguId(bool isPositive, long id, string pguId);

        void AddResultDeprivation(string pguId, long resultId, string statusReceived, byte codeAnswerReceived);
        /// <summary>
        /// Differs from the method above by taking result text instead of a received status.
        /// </summary>
        void AddErrorResultDeprivation(string pguId, long resultId, string resultText, byte codeAnswerReceived);
    }
}
