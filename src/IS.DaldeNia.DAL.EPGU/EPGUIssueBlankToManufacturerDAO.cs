/*
 * Loads EPGUIssueBlankToManufacturer statements by id or by PguId and builds numbers for new
 * statements. Each load also calls EPGUIssueBlankToManufacturerPSMDAO.Get for the statement on the
 * same unit of work. One scheme gives a numeric next number from the current region and
 * inspectorate. A second scheme, for region 76 only, gives a string of the form "[year]
 * 04-unit-theme/N" that continues the highest N already stored for that year, inspectorate and
 * unit.
 */
using System;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUIssueBlankToManufacturerDAO : AbstractDAO<EPGUIssueBlankToManufacturer>, IEPGUStatementDAO<EPGUIssueBlankToManufacturer>, IGetEPGUStatementPguId76
    {
        public EPGUIssueBlankToManufacturerDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        public override EPGUIssueBlankToManufacturer GetById(long id)
        {
            try
            {
                // Single throws when no row, or more than one row, has this id; the catch turns
                // that into an ApplicationException.
                var result = DbSet.Single(x => x.Id == id);
                // The returned list is not used; only the PSM query for this statement runs on the
                // shared unit of work.
                new EPGUIssueBlankToManufacturerPSMDAO(_unitOfWork).Get(result.Id);
                return result;
            }
            catch (Exception ex)
            {
                // The message holds the DbSetView type and the full text of the caught exception,
                // built by ExceptionHelper.GetFullMessage.
                throw new ApplicationException(String.Format("Ошибка при получении объекта {0}.{1}", DbSetView.GetType(),
                      ExceptionHelper.GetFullMessage(ex)));
            }
        }

        /// <exclude />
        public EPGUIssueBlankToManufacturer GetByPguId(string pguId)
        {
            try
            {
                // PguId must match exactly one row, as in GetById.
                var result = DbSet.Single(x => x.PguId == pguId);
                new EPGUIssueBlankToManufacturerPSMDAO(_unitOfWork).Get(result.Id);
                return result;
            }
            catch (Exception ex)
            {
                throw new ApplicationException(String.Format("Ошибка при получении объекта {0}.{1}", DbSetView.GetType(),
                      ExceptionHelper.GetFullMessage(ex)));
            }
        }

        #region IEPGUStatementDAO

        // Получить следующий номер заявки на выдачу бланков изготовителю
        public long GetEPGUIssueBlankToManufacturerPguId()
        {
            string CurrentRegionCode = Current.RegionCode.ToString();
            // Example: inspectorate code 7 pads to "007", so region 76 gives the search marker
            // "*IB76007".
            string CurrentInspectorateCode = Current.InspectorateCode.ToString().PadLeft(3, '0');

            // PguId values that contain the marker are cut after their first three characters and
            // compared as text; Max gives null when none match.
            string maxPguId = _unitOfWork.DbSet<EPGUIssueBlankToManufacturer>()
                .Where(c => c.PguId.Contains("*IB" + CurrentRegionCode + CurrentInspectorateCode)).Select(c => c.PguId.Substring(3)).Max();

            // An existing number is parsed and incremented; Convert.ToInt64 throws if the cut text
            // is not numeric. With no match, DomainObject.GetNumber builds a first number with
            // sequence 1.
            if (maxPguId != string.Empty && maxPguId != null)
            {
                return Convert.ToInt64(maxPguId) + 1;
            }
            else
            {
                return DomainObject.GetNumber(Current.RegionCode, Current.InspectorateCode, Current.WorkplaceCode, 1);
            }
        }

        /// <exclude />
        public string GetEPGUStatementPguId76(int inspectorateCode, string unitNumber, string themeCode)
        {
            // Numbers are built only for region 76; every other region gets an empty string.
            if (Current.RegionCode == 76)
            {
                // Picks this year's manual statement (NotFromPortal=1) for the inspectorate and
                // unit whose number after the '/' is highest: a row qualifies only if no other
                // matching row has a larger numeric suffix. In LIKE, '[[]' stands for a literal
                // '[', so the pattern looks for the bracketed current year.
                var query = "Select sst.PguId FROM [dbo].[EPGUIssueBlankToManufacturerSet] sst Where sst.PguId like '%[[]" + DateTime.Now.Year + "]%' " +
                                                "AND sst.PguId like {1} AND sst.NotFromPortal=1 AND sst.CreatedInspectorate={0} " +
                                                "AND CHARINDEX('/',sst.PguId)<>0 AND Not Exists (Select sst2.PguId FROM [dbo].[EPGUIssueBlankToManufacturerSet] sst2 Where sst2.PguId like '%[[]" + DateTime.Now.Year + "]%' " +
                                                "AND sst2.PguId like {1} AND sst2.NotFromPortal=1 AND sst2.CreatedInspectorate={0} AND CHARINDEX('/',sst2.PguId)<>0 AND " + "CAST(" +
                                                "substring(sst2.PguId,CHARINDEX('/',sst2.PguId)+1,LEN(sst2.PguId)-CHARINDEX('/',sst2.PguId))" +
                                                " as int)>CAST(" + "substring(sst.PguId,CHARINDEX('/',sst.PguId)+1,LEN(sst.PguId)-CHARINDEX('/',sst.PguId))" + " as int))";
                // {0} is the inspectorate code and {1} the pattern "%-unit-%", with a null unit
                // treated as "0"; for example, unit "12" gives "%-12-%".
                string lastStatement = _unitOfWork.ExecuteQuery<string>(query, inspectorateCode, "%-" + (unitNumber ?? "0") + "-%").FirstOrDefault();
                if (lastStatement != string.Empty && lastStatement != null)
                {
                    // The digits after the first '/' are parsed and incremented, so a last number
                    // ending "/41" yields 42.
                    long result = Convert.ToInt64(lastStatement.Substring(lastStatement.IndexOf("/") + 1)) + 1;
                    // Null unit and theme codes default to "0" and "00"; the unit default matches
                    // the one used in the search pattern.
                    return "[" + DateTime.Now.Year + "] 04-" + (unitNumber != null ? unitNumber : "0") + "-" + (themeCode != null ? themeCode : "00") + "/" + result;
                }
                else
                {
                    // With no earlier statement this year for the inspectorate and unit, numbering
                    // starts at /1.
                    return "[" + DateTime.Now.Year + "] 04-" + (unitNumber != null ? unitNumber : "0") + "-" + (themeCode != null ? themeCode : "00") + "/1";
                }
            }
            else
            {
                return string.Empty;
            }
        }

        #endregion
    }
}
