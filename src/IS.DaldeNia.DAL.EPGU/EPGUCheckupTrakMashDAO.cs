/*
 * Reads EPGUCheckupTrakMash records linked to car checkup statements. Records for one statement
 * come either from raw SQL sorted by issue date or from LINQ; a list of statement ids can also be
 * looked up in one query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>Слой доступа к данным</summary>
    public class EPGUCheckupTrakMashDAO : AbstractDAO<EPGUCheckupTrakMash>
    {
        /// <summary>Конструктор</summary>
        public EPGUCheckupTrakMashDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// operation_Id is compared with EPGUCarCheckupStatement_Id. Rows come back sorted by
        /// TrakMashIssueDate as a non-generic IList.
        /// </summary>
        public IList GetCheckupTrakMashs(long operation_Id)
        {
            return
                _unitOfWork.ExecuteQuery<EPGUCheckupTrakMash>(
                "SELECT * FROM EPGUCheckupTrakMashSet mcs WHERE mcs.EPGUCarCheckupStatement_Id=" + operation_Id + " ORDER BY mcs.TrakMashIssueDate").ToList();
        }

        /// <summary>Получить объект</summary>
        public List<EPGUCheckupTrakMash> Get(long id)
        {
            // The id is a statement id; when nothing matches, the result is an empty list.
            return
                DbSetView.Where(x => x.EPGUCarCheckupStatement_Id == id).ToList();
        }

        public List<EPGUCheckupTrakMash> GetByStatementIds(List<long?> ids)
        {
            try
            {
                // A null or empty list returns an empty result without querying. Otherwise
                // Contains becomes an IN test on the nullable statement ids.
                if (ids != null && ids.Count > 0)
                {
                    return
                        DbSetView.Where(x => ids.Contains(x.EPGUCarCheckupStatement_Id)).ToList();
                }
                else
                {
                    return new List<EPGUCheckupTrakMash>();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка в методе GetByStatementIds", ex);
            }
        }
    }
}
