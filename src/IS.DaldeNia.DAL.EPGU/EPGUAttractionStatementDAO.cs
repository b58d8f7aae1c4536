/*
 * Loads attraction statements and generates their identifiers. Lookups by id or PguId pass the
 * found statement's Id to EPGUAttractionDocumentDAO.Get on the same unit of work, and wrap any
 * failure in an ApplicationException. Three generators each read the current highest value and add
 * one: a PguId for the current region and inspectorate, a year-and-unit PguId used only in region
 * 76, and a nine-digit custom claim number per year. UpdateAnswerByPguId links a decision document
 * to a statement found through GetByPguId.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.DAL.EPGU.Interface;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUAttractionStatementDAO : AbstractDAO<EPGUAttractionStatement>, IEPGUStatementDAO<EPGUAttractionStatement>, IGetEPGUStatementPguId76
    {
        public EPGUAttractionStatementDAO(UnitOfWorkBase context) : base(context) { }
        public override EPGUAttractionStatement GetById(long id)
        {
            try
            {
                // Single throws if no row or more than one row has this Id, and either case is
                // rethrown below.
                EPGUAttractionStatement statement = DbSet.Single(x => x.Id == id);
                // The result of the document lookup is not kept here.
                new EPGUAttractionDocumentDAO(this._unitOfWork).Get(statement.Id);
                return statement;
            }
            catch (Exception e)
            {
                throw new ApplicationException(string.Format("Ошибка при получении объекта {0}.{1}",this.DbSetView.GetType(), ExceptionHelper.GetFullMessage(e)));
            }
        }

        public EPGUAttractionStatement GetByPguId(string pguId)
        {
            try
            {
                // Returns null when no statement has this PguId, and the document lookup is then
                // skipped.
                EPGUAttractionStatement statement = DbSet.FirstOrDefault(x => x.PguId == pguId);
                if (statement != null)
                {
                    new EPGUAttractionDocumentDAO(this._unitOfWork).Get(statement.Id);
                }
                return statement;
            }
            catch (Exception e)
            {
                throw new ApplicationException(string.Format("Ошибка при получении объекта {0}.{1}",this.DbSetView.GetType(),ExceptionHelper.GetFullMessage(e)));
            }
        }

        public long GetEPGUAttractionStatementPguId()
        {

            var CurrentRegionCode = Current.RegionCode.ToString();
            // The inspectorate code is left-padded to three digits, so region 76 and inspectorate
            // 7 give the search key "*AT76007".
            var CurrentInspectorateCode = Current.InspectorateCode.ToString().PadLeft(3, '0');
            // Drops the first three characters of each match and takes the greatest remainder by
            // string order. For example, "*AT76007000123" yields "76007000123", and the next id is
            // 76007000124.
            var maxPguId = _unitOfWork.DbSet<EPGUAttractionStatement>().Where(c => c.PguId.Contains("*AT" + CurrentRegionCode + CurrentInspectorateCode)).Select(c => c.PguId.Substring(3)).Max();
            // With no match, the first number comes from DomainObject.GetNumber with the region,
            // inspectorate and workplace codes and 1.
            if (maxPguId != string.Empty && maxPguId != null)
                return Convert.ToInt64(maxPguId) + 1;
            else
                return DomainObject.GetNumber(Current.RegionCode, Current.InspectorateCode, Current.WorkplaceCode, 1);
        }

        public string GetEPGUStatementPguId76(int inspectorateCode, string unitNumber, string themeCode)
        {
            // Any other region gets an empty string.
            if (Current.RegionCode == 76)
            {
                // In LIKE, [[] matches a literal '[', so a row must contain "[current year]", the
                // unit number between hyphens, NotFromPortal=1, this inspectorate and a '/'. NOT
                // EXISTS keeps only the row whose integer after the slash no other such row
                // exceeds.
                string sql = @"Select sst.PguId FROM [dbo].[EPGUAttractionStatementSet] sst where sst.PguId like '%[[]"+DateTime.Now.Year+"]%'" +
                " AND sst.PguId like '%-' + {1} + '-%'" +
                        " AND sst.NotFromPortal=1 AND sst.Inspectorate={0} AND CHARINDEX('/',sst.PguId)<>0" +
                         " AND Not Exists (Select sst2.PguId FROM [dbo].[EPGUAttractionStatementSet] sst2 where sst2.PguId like '%[[]" +DateTime.Now.Year + "]%'" +
                         " AND sst2.PguId like '%-' + {1} + '-%' AND sst2.NotFromPortal=1 AND sst2.Inspectorate={0} AND CHARINDEX('/',sst2.PguId)<>0" +
                         " AND CAST(substring(sst2.PguId,CHARINDEX('/',sst2.PguId)+1,LEN(sst2.PguId)-CHARINDEX('/',sst2.PguId)) as int)>" +
                         " CAST(substring(sst.PguId,CHARINDEX('/',sst.PguId)+1,LEN(sst.PguId)-CHARINDEX('/',sst.PguId)) as int))";

                // {0} is inspectorateCode and {1} is the unit number, or "0" when it is null. The
                // theme code takes no part in the search.
                var maxPguId = _unitOfWork.ExecuteQuery<string>(sql, inspectorateCode, unitNumber ?? "0").FirstOrDefault();
                if (maxPguId != string.Empty && maxPguId!=null)
                {
                    // The found suffix plus one is combined with this call's theme. Found "[year]
                    // 04-5-12/41" with theme "30" gives "[year] 04-5-30/42".
                    return @"[" + DateTime.Now.Year + @"] 04-" + (unitNumber != null ? unitNumber : "0") + @"-" + (themeCode != null ? themeCode : "00")+"/" +(Convert.ToInt64(maxPguId.Substring(maxPguId.IndexOf("/")+1))+1);
                }
                else
                {
                    // The first id for this year and unit ends in /1. Since the year comes from
                    // DateTime.Now, each new year starts again at /1.
                    return @"[" + DateTime.Now.Year + @"] 04-" + (unitNumber != null ? unitNumber : "0") + @"-" + (themeCode != null ? themeCode : "00")+"/1";

                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets a custom number for statements using Statement Date (STAT_DATE) and max value of claim number in current year.
        /// </summary>
        /// <returns></returns>
        public string GetCustomNumber()
        {
            try
            {
                // Only statements dated in the current year count, so numbering restarts yearly.
                // The nine-digit zero padding makes string Max agree with numeric order.
                var max = DbSet.Where(e => e.StatementDate.Value.Year == DateTime.Now.Year).Select(e => e.CustomClaimNumber).Max();
                
                long maxValue;
                if (string.IsNullOrEmpty(max))
                    maxValue = 1;
                else if (long.TryParse(max, out maxValue))
                    maxValue++;
                else throw new Exception("Не удалось преобразовать системный номер заявления: " + max + ".");

                // For example, a max of "000000041" parses to 41, becomes 42 and is returned as
                // "000000042". A non-numeric max ends up wrapped by the outer catch.
                return maxValue.ToString().PadLeft(9, '0');
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка при получении системного номера заявления!", e);
            }
        }

        /// <summary>
        /// Updates the answer.
        /// </summary>
        /// <param name="isPositive">Whether the decision is positive.</param>
        /// <param name="id">Document id.</param>
        /// <param name="pguId">Statement portal id.</param>
        public void UpdateAnswerByPguId(bool isPositive, long id, string pguId)
        {
            try
            {
                // If no statement has this PguId, the assignment below throws and is rethrown
                // wrapped.
                var statement = GetByPguId(pguId);
                if (isPositive)
                    statement.PositiveDecision_Id = id;
                else
                    statement.NegativeDecision_Id = id;
                _unitOfWork.SaveChangesWithoutCheck();
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка при сохранении новой ссылки на файл решения UpdateAnswerByPguId!", e);
            }
        }
    }
}
