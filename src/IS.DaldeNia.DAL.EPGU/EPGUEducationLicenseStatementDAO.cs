/*
 * Builds and looks up education licence statements, and hands out the next free portal identifier.
 * GetById and GetByPguId each fetch exactly one statement and call EPGUEducationInfoDAO.Get with
 * its Id before returning it. The two numbering methods derive a new identifier from the largest
 * one already stored for the current region and inspectorate. Both read the shared Current
 * context, and the second works only for region 76.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// DAO заявки на лицензию по образованию
    /// </summary>
    public class EPGUEducationLicenseStatementDAO : AbstractDAO<EPGUEducationLicenseStatement>, IEPGUStatementDAO<EPGUEducationLicenseStatement>, IGetEPGUStatementPguId76
    {
        /// <summary>
        /// DAO заявки на лицензию по образованию
        /// </summary>
        public EPGUEducationLicenseStatementDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// Получить по идентификатору
        /// </summary>
        /// <param name="id">Идентификатор в БД</param>
        public override EPGUEducationLicenseStatement GetById(long id) 
        {
            var result = DbSet.Single(x => x.Id == id);
            // The return value of Get is discarded.
            new EPGUEducationInfoDAO(_unitOfWork).Get(result.Id);
            return result;
        }

        /// <summary>
        /// Получить заявку по PguId
        /// </summary>
        /// <param name="pguId">Идентификатор ПГУ</param>
        public EPGUEducationLicenseStatement GetByPguId(string pguId)  
        {
            // Single throws when no statement, or more than one, has this PguId.
            var result = DbSet.Single(x => x.PguId == pguId);
            new EPGUEducationInfoDAO(_unitOfWork).Get(result.Id);
            return result;
        }

        public long GetEPGUEducationLicenseStatementPguId() 
        {
            var CurrentRegionCode = Current.RegionCode.ToString();
            // The inspectorate code is padded to three digits, so region 76 with inspectorate 5
            // gives the prefix "*ED76005".
            var CurrentInspectorateCode = Current.InspectorateCode.ToString().PadLeft(3, '0');
            // Substring(3) drops the first three characters of each match. Max compares strings,
            // not numbers, so it returns null when nothing matches.
            var maxPguId = _unitOfWork.DbSet<EPGUEducationLicenseStatement>().Where(c => c.PguId.Contains("*ED" + CurrentRegionCode + CurrentInspectorateCode)).Select(c => c.PguId.Substring(3)).Max();
            // When a match exists, its digits are parsed and incremented. Otherwise numbering
            // starts from DomainObject.GetNumber with sequence 1.
            if (maxPguId != string.Empty && maxPguId != null)
                return Convert.ToInt64(maxPguId) + 1;
            else
                return Platform.Core.Data.DomainObject.GetNumber(Current.RegionCode, Current.InspectorateCode, Current.WorkplaceCode, 1);
        }

        public string GetEPGUStatementPguId76(int inspectorateCode, string unitNumber, string themeCode)
        {
            // Every other region gets an empty string.
            if (Current.RegionCode == 76)
            {
                // '[[]' matches a literal '[' in LIKE. The NOT EXISTS keeps only the row whose
                // integer after '/' is largest for this year, unit and inspectorate. {0} and {1}
                // are query parameters.
                var sqlQueryString = @"Select sst.PguId FROM [dbo].[EPGUEducationLicenseStatementSet] sst where sst.PguId like '%[[]" + DateTime.Now.Year.ToString() + "]%' AND sst.PguId like '%-' + {1} + '-%' AND sst.NotFromPortal=1 AND sst.Inspectorate={0} AND CHARINDEX('/',sst.PguId)<>0 AND Not Exists (Select sst2.PguId FROM [dbo].[EPGUEducationLicenseStatementSet] sst2 where sst2.PguId like '%[[]" + DateTime.Now.Year.ToString() + "]%' AND sst2.PguId like '%-' + {1} + '-%' AND sst2.NotFromPortal=1 AND sst2.Inspectorate={0} AND CHARINDEX('/',sst2.PguId)<>0 AND CAST(substring(sst2.PguId,CHARINDEX('/',sst2.PguId)+1,LEN(sst2.PguId)-CHARINDEX('/',sst2.PguId)) as int)>CAST(substring(sst.PguId,CHARINDEX('/',sst.PguId)+1,LEN(sst.PguId)-CHARINDEX('/',sst.PguId)) as int))";
                var result = _unitOfWork.ExecuteQuery<string>(sqlQueryString, inspectorateCode, unitNumber ?? "0").FirstOrDefault();
                if (result != string.Empty && result != null) {
                    // A found "…/7" yields "[YYYY] 04-unit-theme/8". A null unit defaults to "0"
                    // and a null theme to "00".
                    return "[" + DateTime.Now.Year.ToString() + "] 04-" + (unitNumber != null ? unitNumber : "0") + "-" + (themeCode != null ? themeCode : "00") + "/" + (Convert.ToInt64(result.Substring(result.IndexOf("/") + 1)) + 1).ToString();
                }
                else {
                    // With no prior statement this year, the sequence starts at 1.
                    return "[" + DateTime.Now.Year.ToString() + "] 04-" + (unitNumber != null ? unitNumber : "0") + "-" + (themeCode != null ? themeCode : "00") + "/1";
                }
            }
            else
                return string.Empty;
        }
    }
}
