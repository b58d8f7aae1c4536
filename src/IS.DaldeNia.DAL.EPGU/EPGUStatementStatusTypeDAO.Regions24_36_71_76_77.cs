/*
 * Returns lists of EPGUStatementStatusType rows for several per-region variants, mostly by mapping
 * a current status code to a fixed set of status row Ids. GetAllStatusForRegion77 filters DbSet
 * through LINQ and passes the materialised list to FilterByTypeModel. The other methods run fixed
 * SQL through _unitOfWork.ExecuteQuery with hard-coded Id lists and call ToList on the result. The
 * methods use only DbSet and _unitOfWork from the base class, so each call stands alone and no
 * call order is needed. For a code with no case, GetForRegion71, GetEPGUForRegion76 and
 * GetForRegion36 throw NotSupportedException, while GetForPortalForRegion24New falls back to a
 * broad list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public partial class EPGUStatementStatusTypeDAO : AbstractDAO<EPGUStatementStatusType>, IEPGUStatementStatusTypeDAO
    {
        /// <summary>
        /// A null serviceType returns an empty list without querying. isNewModel becomes the
        /// comparison value true or null, so passing false matches rows whose IsNewModel is null,
        /// not rows holding false.
        /// </summary>
        public List<EPGUStatementStatusType> GetAllStatusForRegion77(long? serviceType, bool? isForDeputyChief, bool isNewModel)
        {
            
            if (serviceType != null)
            {
                // The comparison to true means both null and false skip this branch and take the
                // narrower query below.
                if (isForDeputyChief == true)
                    return FilterByTypeModel(DbSet.Where(x => x.EPGUServiceType_Id == serviceType.Value && x.IsNewModel == (isNewModel ? (bool?)true : null)).ToList());

                // This query is the same as the one above but also requires PrefixCode to be null,
                // so it returns a subset of what the branch above returns for the same arguments.
                return FilterByTypeModel(DbSet.Where(x => x.EPGUServiceType_Id == serviceType.Value &&
                    x.IsNewModel == (isNewModel ? (bool?)true : null) &&
                    x.PrefixCode == null
                ).ToList());
            }
            else
            {
                // Callers get an empty list here, never null.
                return new List<EPGUStatementStatusType>();
            }

        }

        /// <summary>
        /// Null and 0 share one case, so a missing status code and 0 give the same list. Each other
        /// listed code selects its own fixed Id set. For example, statusCode 8 yields the rows with
        /// Ids 88, 3, 25 and 44. isAdministrator is not read anywhere in this body.
        /// </summary>
        public List<EPGUStatementStatusType> GetForRegion71(long? statusCode, bool isAdministrator) 
        {
            switch (statusCode)
            {
                case null:
                case 0:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,25,44)").ToList();
                case 25:
                    // Code 25 is the only case whose list includes 35. Code 35 then returns the
                    // same list as null or 0.
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,25,35,44)").ToList();
                case 35:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,25,44)").ToList();
                case 3:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (44)").ToList();
                case 44:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3)").ToList();
                case 8:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (88,3,25,44)").ToList();
                case 88:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,25,44)").ToList();

                default:
                    // Any code without its own case ends here, for example 1 or 7, so callers must
                    // pass only the listed codes or handle the exception.
                    throw new NotSupportedException(
                        "GetForRegion71. Неизвестный statusCode");
            }
        }

        /// <summary>
        /// Null and 0 yield Ids 1 and 444. Each listed code maps to its own set. For example, 6
        /// yields 3, 777, 44 and 444, and 3, 44 and 444 each return only their own row.
        /// </summary>
        public List<EPGUStatementStatusType> GetForPortalForRegion24New(long? statusCode)
        {
            switch (statusCode)
            {
                case null:
                case 0:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1,444)").ToList();
                case 1:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (444)").ToList();
                case 8:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (88,888)").ToList();
                case 88:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (11,6)").ToList();
                case 11:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (12,6,444)").ToList();
                case 12:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (6,44,444)").ToList();
                case 6:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,777,44,444)").ToList();
                case 777:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (6,44,444)").ToList();
                case 888:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (888)").ToList();
                case 44:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (44)").ToList();
                case 3:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3)").ToList();
                case 444:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (444)").ToList();
                default:
                    // This fallback is the union of every Id used by the cases above, so an
                    // unknown code returns every status row this method can produce instead of
                    // throwing.
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1,88,888,11,12,6,777,3,44,444)").ToList();
            }
        }
        /// <summary>
        /// statusCode does not affect the result: every call returns the rows with Ids 3 and 44.
        /// </summary>
        public List<EPGUStatementStatusType> GetForPortalForRegion24(long? statusCode)
        {
            return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,44)").ToList();
        }
        /// <summary>
        /// Null and 0 yield Ids 1 and 44, and 1 leads only to 7. Codes 7 and 8 return the same set,
        /// 7, 3 and 44, and 88 drops 7 from it.
        /// </summary>
        public List<EPGUStatementStatusType> GetEPGUForRegion76(long? statusCode)
        {
            switch (statusCode)
            {
                case null:
                case 0:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1,44)").ToList();
                case 1:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7)").ToList();
                case 7:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7,3,44)").ToList();
                case 8:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7,3,44)").ToList();
                case 88:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,44)").ToList();
                case 3:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3)").ToList();
                case 44:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (44)").ToList();
                default:
                    throw new NotSupportedException(
                        "GetEPGUForRegion76. Неизвестный statusCode");
            }
        }
        /// <summary>
        /// The mapping matches GetEPGUForRegion76 except that there are no cases for 8 and 88, so
        /// those codes reach the default and throw here.
        /// </summary>
        public List<EPGUStatementStatusType> GetForRegion36(long? statusCode)
        {
            switch (statusCode)
            {
                case null:
                case 0:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1,44)").ToList();
                case 1:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7)").ToList();
                case 7:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7,3,44)").ToList();
                case 3:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3)").ToList();
                case 44:
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (44)").ToList();
                default:
                    // The message names GetEPGUForRegion36 and is thrown for every code except
                    // null, 0, 1, 7, 3 and 44.
                    throw new NotSupportedException(
                        "GetEPGUForRegion36. Неизвестный statusCode");
            }
        }
    }
}
