/*
 * Loads mortgage statements from the unit of work's set and generates new statement numbers. The
 * lookups by id or PguId fetch exactly one statement, query the car and stop-document DAOs with
 * its id on the same unit of work, and return the statement. The numbering methods read the
 * current region and inspectorate codes: one increments the largest existing number, and the
 * other, only for region 76, builds a year-prefixed number with raw SQL.
 */
using System;
using System.Linq;
using System.Data.Entity;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.Core;
using IS.DaldeNia.DAL.EPGU.Interface;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUMortgageStatementDAO : AbstractDAO<EPGUMortgageStatement>, IEPGUStatementDAO<EPGUMortgageStatement>, IGetEPGUStatementPguId76
    {
        public EPGUMortgageStatementDAO(UnitOfWorkBase context)
            : base(context)
        { }

        public override EPGUMortgageStatement GetById(long id)
        {
            // Single throws if no row or more than one row matches.
            EPGUMortgageStatement tempEPGU = DbSet.Single(x => x.Id == id);

            // Both related DAOs share this unit of work and are queried with the statement's id.
            new EPGUMortgagedCarDAO(_unitOfWork).Get(tempEPGU.Id);
            new EPGUMortgageStopDocumentDAO(_unitOfWork).Get(tempEPGU.Id); 

            return tempEPGU;
        }

        public EPGUMortgageStatement GetByPguId(string pguId)
        {
            EPGUMortgageStatement tempEPGU = DbSet.Single(x => x.PguId==pguId);

            new EPGUMortgagedCarDAO(_unitOfWork).Get(tempEPGU.Id);
            new EPGUMortgageStopDocumentDAO(_unitOfWork).Get(tempEPGU.Id);

            return tempEPGU;
        }
        
        /// <summary>
        /// Получения номера заявления для нового заявителя
        /// </summary>
        public long GetEPGUMortgageStatementPguId()
        {
            var CurrentRegionCode = Current.RegionCode.ToString();
            // Pads the code to three digits, so region 25 and inspectorate 7 give the filter
            // "*MO25007".
            var CurrentInspectorateCode = Current.InspectorateCode.ToString().PadLeft(3, '0');

            var maxPguId = _unitOfWork.DbSet<EPGUMortgageStatement>()
                .Where(c => c.PguId.Contains("*MO" + CurrentRegionCode + CurrentInspectorateCode))
                .Select(c => c.PguId.Substring(3))
                .Max();

            // With no matching statement, the first number is built from the region, inspectorate
            // and workplace codes with sequence 1.
            if (maxPguId == string.Empty || maxPguId == null)
            {
                return DomainObject.GetNumber(Current.RegionCode, Current.InspectorateCode, Current.WorkplaceCode, 1);
            }
            else
            {
                return Convert.ToInt64(maxPguId) + 1;
            }
        }

        public string GetEPGUStatementPguId76(int inspectorateCode, string unitNumber, string themeCode)
        {
            // Any other region gets an empty string.
            if (Current.RegionCode == 76)
            {
                // Picks this year's non-portal row for inspectorate {0} and unit {1} with the
                // largest number after '/'. The pattern '[[]' matches a literal bracket.
                string _sqlString = @"Select sst.PguId FROM [dbo].[EPGUMortgageStatementSet] sst where sst.PguId like '%[[]" + DateTime.Now.Year.ToString() + "]%' AND sst.PguId like '%-' + {1} + '-%' AND sst.NotFromPortal=1 AND sst.Inspectorate={0} AND CHARINDEX('/',sst.PguId)<>0 AND Not Exists (Select sst2.PguId FROM [dbo].[EPGUMortgageStatementSet] sst2 where sst2.PguId like '%[[]" + DateTime.Now.Year.ToString() + "]%' AND sst2.PguId like '%-' + {1} + '-%' AND sst2.NotFromPortal=1 AND sst2.Inspectorate={0} AND CHARINDEX('/',sst2.PguId)<>0 AND CAST(substring(sst2.PguId,CHARINDEX('/',sst2.PguId)+1,LEN(sst2.PguId)-CHARINDEX('/',sst2.PguId)) as int)>CAST(substring(sst.PguId,CHARINDEX('/',sst.PguId)+1,LEN(sst.PguId)-CHARINDEX('/',sst.PguId)) as int))";
                var maxPguId = (_unitOfWork.ExecuteQuery<string>(_sqlString, inspectorateCode, unitNumber ?? "0")).FirstOrDefault();
                if (maxPguId != string.Empty && maxPguId != null)
                {
                    // If the latest number is "[Y] 04-3-12/41" for the current year Y, unit "3"
                    // and theme "12", the result is "[Y] 04-3-12/42". A null unit becomes "0" and
                    // a null theme "00".
                    return "[" + DateTime.Now.Year.ToString() + "] 04-" + (unitNumber == null ? "0" : unitNumber) + "-" + (themeCode == null ? "00" : themeCode) + "/" + (Convert.ToInt64(maxPguId.Substring(maxPguId.IndexOf("/") + 1)) + 1).ToString();

                }
                else
                {
                    return "[" + DateTime.Now.Year.ToString() + "] 04-" + (unitNumber == null ? "0" : unitNumber) + "-" + (themeCode == null ? "00" : themeCode) + "/1";
                }
            }

            return string.Empty;
        }

    }
}
