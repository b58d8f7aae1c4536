/*
 * Maps a statement's current status code to the list of status-type rows to offer, with one method
 * per region variant. Each method tests the code against fixed values in order and returns the
 * result of the first matching query. Each query selects rows from EPGUStatementStatusTypeSet by a
 * literal list of Ids through the shared _unitOfWork, and ToList turns the result into a list.
 * GetForRegion35 first reads a region option through a RegionOptionDAO built on the same unit of
 * work, and it looks at the status code only when that option's ValueData is "1".
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Platform.Core.Data;


namespace IS.DaldeNia.DAL.EPGU
{
    public partial class EPGUStatementStatusTypeDAO : AbstractDAO<EPGUStatementStatusType>, IEPGUStatementStatusTypeDAO
    {
        /// <summary>
        /// Возвращает список EPGUStatementStatusType в зависимости от переданного statusCode и значения isAdministrator
        /// </summary>
        public List<EPGUStatementStatusType> GetForRegion26(long? statusCode, bool isAdministrator)
        {
            // Null and 0 are both handled as having no status yet, so a null statusCode returns
            // the rows with Id 1 and 44.
            if (statusCode == null || statusCode == 0)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1,44)").ToList();
            }

            // Codes 1, 8, 88 and 25 each return Ids 3 and 44, the same set that the final fallback
            // returns.
            if (statusCode == 1)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,44)").ToList();
            }

            if (statusCode == 8)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,44)").ToList();
            }

            if (statusCode == 88)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,44)").ToList();
            }

            if (statusCode == 25)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,44)").ToList();
            }

            // Codes 3 and 44 each return only the row with their own Id.
            if (statusCode == 3)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3)").ToList();
            }

            if (statusCode == 44)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (44)").ToList();
            }

            // Any other code, such as 99, falls through to Ids 3 and 44, so this method never
            // throws on an unknown code.
            return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,44)").ToList();

        }

        /// <summary>
        /// Возвращает список EPGUStatementStatusType в зависимости от переданного statusCode
        /// </summary>
        public List<EPGUStatementStatusType> GetForRegion02(long? statusCode)
        {
            // With no status (null or 0), only the row with Id 12 is returned.
            if (statusCode == null || statusCode == 0)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (12)").ToList();
            }

            if (statusCode == 12)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7, 44)").ToList();
            }

            // Traced through the branches: code 8 offers 888 and 88, code 88 offers 7, and code 7
            // offers 3 and 44.
            if (statusCode == 8)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (888,88)").ToList();
            }

            if (statusCode == 88)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7)").ToList();
            }

            if (statusCode == 7)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,44)").ToList();
            }

            // Any code not matched above, for example 1 or 44, throws NotSupportedException.
            // Callers must therefore pass only null, 0, 12, 8, 88 or 7.
            throw new System.NotSupportedException("GetForRegion02. Неизвестный statusCode");

        }

        /// <summary>
        /// Возвращает список EPGUStatementStatusType в зависимости от переданного statusCode
        /// </summary>
        public List<EPGUStatementStatusType> GetForRegion35(long? statusCode)
        {
            // The option with Id 138 is read again on every call. If the option is missing, or its
            // ValueData is anything other than "1", every per-code branch is skipped.
            var option = new RegionOptionDAO(_unitOfWork).Get(138L);
            if (option != null && option.ValueData == "1")
            {
                // With no status (null or 0), only the row with Id 1 is returned.
                if (statusCode == null || statusCode == 0)
                {
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1)").ToList();
                }

                if (statusCode == 1)
                {
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1,7)").ToList();
                }

                if (statusCode == 3)
                {
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3)").ToList();
                }

                if (statusCode == 4)
                {
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                }

                // Within this branch the lists grow from code to code: 6 returns 3, 4 and 6, and 7
                // returns the same set plus 7.
                if (statusCode == 6)
                {
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,4,6)").ToList();
                }

                if (statusCode == 7)
                {
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,4,6,7)").ToList();
                }

                if (statusCode == 8)
                {
                    // Code 8 returns its own Id together with 88, 888, 6 and 4, while code 88
                    // returns a shorter set that drops 8 and 888.
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (8,88,888,6,4)").ToList();
                }

                if (statusCode == 88)
                {
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (88,6,4)").ToList();
                }

                if (statusCode == 888)
                {
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (888)").ToList();
                }

                // An unmatched code inside the option branch, for example 5, returns Ids 1, 3, 4,
                // 6 and 7.
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1,3,4,6,7)").ToList();
            }

            // When the option is off, this fixed list is returned for every statusCode, including
            // null.
            return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1,3,4,6,7,88,888)").ToList();

        }
    }
}
