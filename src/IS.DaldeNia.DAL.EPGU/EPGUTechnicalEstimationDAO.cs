/*
 * Loads technical-estimation statements by Id or PguId and produces the next PguId number for new
 * records. GetById and GetByPguId fetch the row with Single, then run
 * EPGUOwnershipLegalityDocumentDAO.Get for that entity on the same unit of work. There are two
 * numbering schemes. GetEPGUTechnicalEstimationPguId returns a long based on the highest existing
 * number for the current region and inspectorate. GetEPGUStatementPguId76 builds a text id with
 * the year in brackets, and only for region 76.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System;
using System.Linq;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUTechnicalEstimationDAO : AbstractDAO<EPGUTechnicalEstimation>, IEPGUStatementDAO<EPGUTechnicalEstimation>, 
        IGetEPGUStatementPguId76
    {
        #region Constructors

        public EPGUTechnicalEstimationDAO(UnitOfWorkBase context) : base(context)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Single throws if no row, or more than one row, has this Id.
        /// </summary>
        public override EPGUTechnicalEstimation GetById(long id)
        {
            var entity = DbSet.Single(x => x.Id == id);
            var ownershipLegalityDocumentDAO = new EPGUOwnershipLegalityDocumentDAO(_unitOfWork);
            ownershipLegalityDocumentDAO.Get(entity.Id);
            return entity;
        }

        public EPGUTechnicalEstimation GetByPguId(string pguId)
        {
            var entity = DbSet.Single(x => x.PguId == pguId);
            var ownershipLegalityDocumentDAO = new EPGUOwnershipLegalityDocumentDAO(_unitOfWork);
            ownershipLegalityDocumentDAO.Get(entity.Id);
            return entity;
        }

        /// <summary>
        /// PguIds are matched on '*TC' followed by the region code and the inspectorate code padded
        /// to three digits; region 5 and inspectorate 7, for example, give '*TC5007'. Max compares
        /// the suffixes, taken from the fourth character on, as text.
        /// </summary>
        public long GetEPGUTechnicalEstimationPguId()
        {
            string CurrentRegionCode = Current.RegionCode.ToString();
            string CurrentInspectorateCode = Current.InspectorateCode.ToString().PadLeft(3, '0');
            string maxNumber = _unitOfWork.DbSet<EPGUTechnicalEstimation>()
                .Where(c => c.PguId.Contains("*TC" + CurrentRegionCode + CurrentInspectorateCode))
                .Select(c => c.PguId.Substring(3))
                .Max();

            // If no PguId matches, the number starts at 1 through DomainObject.GetNumber.
            // Otherwise the highest suffix plus one is returned, and Convert.ToInt64 throws
            // FormatException if that suffix is not all digits.
            if (maxNumber == string.Empty || maxNumber == null)
            {
                return DomainObject.GetNumber(Current.RegionCode, Current.InspectorateCode, Current.WorkplaceCode, 1);
            }
            else
            {
                return Convert.ToInt64(maxNumber) + 1;
            }
        }

        /// <summary>
        /// Among this year's non-portal records for the inspectorate and unit, finds the one with
        /// the largest number after '/' and returns the next id in the same form.
        /// </summary>
        public string GetEPGUStatementPguId76(int inspectorateCode, string unitNumber, string themeCode)
        {
            if (Current.RegionCode == 76)
            {
                var unitNumberSql = (unitNumber ?? "0").Replace("'", "''");
                // In LIKE, [[] matches a literal '[', so the pattern finds '[year]'. NOT EXISTS
                // keeps only the row that has no larger integer after '/', that is, the current
                // maximum. {0} is bound to inspectorateCode.
                var query = @"Select sst.PguId FROM [dbo].[EPGUTechnicalEstimationSet] sst where sst.PguId like '%[[]" + DateTime.Now.Year.ToString() + @"]%'
                                AND sst.PguId like '%-" + unitNumberSql + @"-%' AND sst.NotFromPortal=1 AND sst.Inspectorate={0} AND CHARINDEX('/',sst.PguId)<>0
                                AND Not Exists (Select sst2.PguId FROM [dbo].[EPGUTechnicalEstimationSet] sst2 where sst2.PguId like '%[[]" + DateTime.Now.Year.ToString() + @"]%'
                                AND sst2.PguId like '%-" + unitNumberSql + @"-%' AND sst2.NotFromPortal=1 AND sst2.Inspectorate={0} AND CHARINDEX('/',sst2.PguId)<>0
                                AND CAST(substring(sst2.PguId,CHARINDEX('/',sst2.PguId)+1,LEN(sst2.PguId)-CHARINDEX('/',sst2.PguId)) as int)>CAST(substring(sst.PguId,CHARINDEX('/',sst.PguId)+1,LEN(sst.PguId)-CHARINDEX('/',sst.PguId)) as int))";
                var pguId = _unitOfWork.ExecuteQuery<string>(query, inspectorateCode).FirstOrDefault();
                if (pguId != string.Empty && pguId != null)
                {
                    // For example, an existing id ending in '/12' with unit '3' and theme '05'
                    // gives '[year] 04-3-05/13'. A null unit becomes 0 and a null theme becomes
                    // 00.
                    return "[" + DateTime.Now.Year.ToString() + "] 04-" + (unitNumber ?? "0") + "-"
                        + (themeCode ?? "00") + "/" + (Convert.ToInt64(pguId.Substring(pguId.IndexOf("/") + 1)) + 1).ToString();
                }
                else
                {
                    return "[" + DateTime.Now.Year.ToString() + "] 04-" + (unitNumber ?? "0") + "-"
                           + (themeCode ?? "00") + "/1";
                }

            }
            else
            {
                // Other regions get an empty string instead of an id.
                return string.Empty;
            }
        }
        #endregion
    }
}
