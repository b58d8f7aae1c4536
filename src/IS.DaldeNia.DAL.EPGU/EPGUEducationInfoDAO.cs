/*
 * Reads the education info rows of one education license statement in two forms: by raw SQL
 * ordered by Code into a non-generic IList, or as a typed list filtered through DbSetView with no
 * sort applied.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System.Data;
using System.Data.Entity;
namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUEducationInfoDAO : AbstractDAO<EPGUEducationInfo>
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="context"></param>
        public EPGUEducationInfoDAO(UnitOfWorkBase context)
            : base(context)
        { 
        }

        public IList GetEducationInfos(long statement_Id)
        {
            // statement_Id is matched against EPGUEducationLicenseStatement_Id, and the rows are
            // sorted by Code in ascending order.
            return _unitOfWork.ExecuteQuery<EPGUEducationInfo>("SELECT * FROM EPGUEducationInfoSet mcs WHERE mcs.EPGUEducationLicenseStatement_Id=" + statement_Id.ToString()+ " ORDER BY mcs.Code").ToList();
        }

        public List<EPGUEducationInfo> Get(long id)
        {
            return DbSetView.Where(x => x.EPGUEducationLicenseStatement_Id == id).ToList();
        }
    }
}
