/*
 * Generates and looks up PguId values for time resolution issue statements, using the Current
 * context for region and inspectorate codes. One method derives the next numeric id from existing
 * "*TI" ids. Another builds a year-prefixed, slash-numbered id for region 76 from a counter shared
 * by three statement tables. The third fetches one statement by its PguId.
 */
using System;
using System.Linq;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;


namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUTimeResolutionIssueStatementDAO : AbstractDAO<EPGUTimeResolutionIssueStatement>, IEPGUStatementDAO<EPGUTimeResolutionIssueStatement>, IGetEPGUStatementPguId76
    {
        public EPGUTimeResolutionIssueStatementDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        public long GetEPGUTimeResolutionIssueStatementPguId()
        {
            string currentRegionCode = Current.RegionCode.ToString();
            // Padding makes the inspectorate part three digits, so inspectorate 7 in region 77
            // searches for "*TI77007".
            string currentInspectorateCode = Current.InspectorateCode.ToString().PadLeft(3, '0');

            // Substring(3) drops the first three characters, which removes "*TI" when the id
            // starts with it, and Max compares the remainders as text. For example, "*TI7700712"
            // yields "7700712", and the method returns 7700713.
            string maxNumber = _unitOfWork.DbSet<EPGUTimeResolutionIssueStatement>()
                .Where(c => c.PguId.Contains("*TI" + currentRegionCode + currentInspectorateCode))
                .Select(c => c.PguId.Substring(3))
                .Max();

            // When nothing matches, the number comes from DomainObject.GetNumber with sequence 1.
            // A remainder that is not numeric makes Convert.ToInt64 throw instead.
            if (maxNumber == string.Empty || maxNumber == null)
                return DomainObject.GetNumber(Current.RegionCode, Current.InspectorateCode, Current.WorkplaceCode, 1);

            return Convert.ToInt64(maxNumber) + 1;
        }

        public string GetEPGUStatementPguId76(int inspectorateCode, string unitNumber, string themeCode)
        {
            // Any region other than 76 gets an empty string rather than an id.
            if (Current.RegionCode != 76)
                return string.Empty;

            string year = DateTime.Now.Year.ToString();

            // Picks the row, across all three statement tables, with the largest integer after the
            // slash. Rows must contain "[year]" ("[[]" escapes the bracket for LIKE) and "-unit-",
            // have NotFromPortal=1, match the inspectorate and contain a slash. The theme code is
            // not filtered, so one counter spans all themes and restarts each year.
            string sqlQuery = "Select PguId from (Select sst.PguId,sst.NotFromPortal,sst.Inspectorate FROM [dbo].[EPGUCertificateIssueStatementSet] sst UNION ALL SELECT sst2.PguId,sst2.NotFromPortal,sst2.Inspectorate FROM [dbo].[EPGUTempCertificateIssueStatementSet] sst2 UNION ALL SELECT sst3.PguId,sst3.NotFromPortal,sst3.Inspectorate FROM [dbo].[EPGUTimeResolutionIssueStatementSet] sst3) as PguIdAll"
                + " where (PguIdAll.PguId like '%[[]" + year + "]%') AND (PguIdAll.PguId like '%-' + {1} + '-%') AND (PguIdAll.NotFromPortal=1) AND (PguIdAll.Inspectorate={0}) AND (CHARINDEX('/',PguIdAll.PguId)<>0)"
                + " AND Not Exists (Select sstm.PguId FROM [dbo].[EPGUCertificateIssueStatementSet] sstm where sstm.PguId like '%[[]" + year + "]%' AND sstm.PguId like '%-' + {1} + '-%' AND sstm.NotFromPortal=1 AND sstm.Inspectorate={0} AND CHARINDEX('/',sstm.PguId)<>0 AND CAST(substring(sstm.PguId,CHARINDEX('/',sstm.PguId)+1,LEN(sstm.PguId)-CHARINDEX('/',sstm.PguId)) as int)>CAST(substring(PguIdAll.PguId,CHARINDEX('/',PguIdAll.PguId)+1,LEN(PguIdAll.PguId)-CHARINDEX('/',PguIdAll.PguId)) as int))"
                + " AND Not Exists (Select sstm2.PguId FROM [dbo].[EPGUTempCertificateIssueStatementSet] sstm2 where sstm2.PguId like '%[[]" + year + "]%' AND sstm2.PguId like '%-' + {1} + '-%' AND sstm2.NotFromPortal=1 AND sstm2.Inspectorate={0} AND CHARINDEX('/',sstm2.PguId)<>0 AND CAST(substring(sstm2.PguId,CHARINDEX('/',sstm2.PguId)+1,LEN(sstm2.PguId)-CHARINDEX('/',sstm2.PguId)) as int)>CAST(substring(PguIdAll.PguId,CHARINDEX('/',PguIdAll.PguId)+1,LEN(PguIdAll.PguId)-CHARINDEX('/',PguIdAll.PguId)) as int))"
                + " AND Not Exists (Select sstm3.PguId FROM [dbo].[EPGUTimeResolutionIssueStatementSet] sstm3 where sstm3.PguId like '%[[]" + year + "]%' AND sstm3.PguId like '%-' + {1} + '-%' AND sstm3.NotFromPortal=1 AND sstm3.Inspectorate={0} AND CHARINDEX('/',sstm3.PguId)<>0 AND CAST(substring(sstm3.PguId,CHARINDEX('/',sstm3.PguId)+1,LEN(sstm3.PguId)-CHARINDEX('/',sstm3.PguId)) as int)>CAST(substring(PguIdAll.PguId,CHARINDEX('/',PguIdAll.PguId)+1,LEN(PguIdAll.PguId)-CHARINDEX('/',PguIdAll.PguId)) as int))";

            // {0} is the inspectorate code and {1} the unit number, which defaults to "0" as in
            // the prefix. FirstOrDefault gives null when nothing matches.
            string lastPguId = _unitOfWork.ExecuteQuery<string>(sqlQuery, inspectorateCode, unitNumber ?? "0").FirstOrDefault();

            string prefix = "[" + year + "] 04-" + (unitNumber ?? "0") + "-" + (themeCode ?? "00") + "/";

            // Example: a last id of "[2024] 04-3-05/41" with unit "3" and theme "12" returns
            // "[2024] 04-3-12/42". With no previous id, the counter starts at 1.
            if (lastPguId != string.Empty && lastPguId != null)
                return prefix + (Convert.ToInt64(lastPguId.Substring(lastPguId.IndexOf("/") + 1)) + 1).ToString();

            return prefix + "1";
        }

        public EPGUTimeResolutionIssueStatement GetByPguId(string pguId)
        {
            // Single throws when no statement, or more than one, has this PguId.
            return DbSet.Single(x => x.PguId == pguId);
        }
    }
}
