/*
 * Declares data access for car checkup statements, adding a custom statement number, a numeric PGU
 * id and an answer update to the generic lookup by PGU id.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU.Interface
{
    public interface IEPGUCarCheckupStatementDAO : IEPGUStatementDAO<EPGUCarCheckupStatement>
    {
        /// <summary>
        /// Получить порядковый номер заявки ПГУ
        /// </summary>
        string GetCustomNumber();

        long GetEPGUCarCheckupStatementPguId();

        /// <summary>
        /// Takes both the record id and the PGU id.
        /// </summary>
        void UpdateAnswerByPguId(bool isPositive, long id, string pguId);
    }
}
