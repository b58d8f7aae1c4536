/*
 * Data access for temporary certificate issue statements, plus generation of the next application
 * number (PguId) for new statements. Both lookups first find a statement and then call Get on an
 * EPGUTempEducationDocumentDAO for that statement's id, using the same unit of work. The two
 * number generators read the region and inspectorate from Current. They find the highest existing
 * number and add one, or fall back to a starting number when none exists.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUTempCertificateIssueStatementDAO : AbstractDAO<EPGUTempCertificateIssueStatement>,
        IEPGUStatementDAO<EPGUTempCertificateIssueStatement>, IGetEPGUStatementPguId76
    {
        public EPGUTempCertificateIssueStatementDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        public override EPGUTempCertificateIssueStatement GetById(long id)
        {
            // Single throws when no statement or more than one statement has this id, so callers
            // get an exception rather than null.
            EPGUTempCertificateIssueStatement theEPGUTempCertificateIssueStatement = DbSet.Single(x => x.Id == id);
            new EPGUTempEducationDocumentDAO(_unitOfWork).Get(theEPGUTempCertificateIssueStatement.Id);
            return theEPGUTempCertificateIssueStatement;
        }


        public EPGUTempCertificateIssueStatement GetByPguId(string pguId) 
        {
            // Unlike GetById, a missing PguId yields null instead of an exception, and the
            // follow-up Get runs only for a found statement.
            EPGUTempCertificateIssueStatement statement = DbSet.FirstOrDefault(x => x.PguId == pguId);
            if (statement != null)
            {
                new EPGUTempEducationDocumentDAO(_unitOfWork).Get(statement.Id);   
            }
           return statement;
        }

        public long GetEPGUTempCertificateIssueStatementPguId()
        {
            // The prefix is "*TE", then the region code, then the inspectorate code zero-padded to
            // three digits. For example, region 76 with inspectorate 5 gives "*TE76005".
            string CurrentRegionCode = Current.RegionCode.ToString();
            string CurrentInspectorateCode = Current.InspectorateCode.ToString().PadLeft(3, '0');
            // Substring(3) drops the leading "*TE", and Max compares the remaining strings as
            // text. For example, "*TE760050001" becomes "760050001".
            string maxPguIdByCurrentInspectorates = _unitOfWork
                .DbSet<EPGUTempCertificateIssueStatement>().Where(c => c.PguId.Contains("*TE" + CurrentRegionCode + CurrentInspectorateCode))
                .Select(c => c.PguId.Substring(3)).Max();
            // Max yields null when nothing matches, and both null and empty fall through to
            // DomainObject.GetNumber. Otherwise, "760050001" returns 760050002.
            if (maxPguIdByCurrentInspectorates != string.Empty && maxPguIdByCurrentInspectorates != null)
                return Convert.ToInt64(maxPguIdByCurrentInspectorates) + 1;
            else
                return DomainObject.GetNumber(Current.RegionCode, Current.InspectorateCode, Current.WorkplaceCode, 1);
        }

        /// <summary>
        /// Returns string.Empty for any region other than 76, whatever the arguments.
        /// </summary>
        public string GetEPGUStatementPguId76(int inspectorateCode, string unitNumber, string themeCode)
        {
            if (Current.RegionCode == 76)
            {
                // Unions the three statement tables and keeps non-portal rows for this
                // inspectorate whose PguId contains "[" + current year + "]", "-unit-" and a '/'.
                // The three NOT EXISTS clauses keep only the rows for which no matching row in any
                // table has a larger integer after the '/'. The result is the row with the highest
                // sequence number. In LIKE, "[[]" matches a literal '['.
                string sql = "Select PguId from (Select sst.PguId,sst.NotFromPortal,sst.Inspectorate" +
                " FROM [dbo].[EPGUCertificateIssueStatementSet] sst" +
                " UNION ALL" +
                " SELECT sst2.PguId,sst2.NotFromPortal,sst2.Inspectorate" +
                " FROM [dbo].[EPGUTempCertificateIssueStatementSet] sst2" +
                " UNION ALL" +
                " SELECT sst3.PguId,sst3.NotFromPortal,sst3.Inspectorate" +
                " FROM [dbo].[EPGUTimeResolutionIssueStatementSet] sst3) as PguIdAll" +
                " where" +
                " (PguIdAll.PguId like '%[[]" + DateTime.Now.Year.ToString() + "]%')" +
                " AND (PguIdAll.PguId like '%-' + {1} + '-%')" +
                " AND (PguIdAll.NotFromPortal=1)" +
                " AND (PguIdAll.Inspectorate={0})" +
                " AND (CHARINDEX('/',PguIdAll.PguId)<>0)" +
                " AND Not Exists" +
                " (Select sstm.PguId" +
                " FROM [dbo].[EPGUCertificateIssueStatementSet] sstm" +
                " where" +
                " sstm.PguId like '%[[]" + DateTime.Now.Year.ToString() + "]%'" +
                " AND sstm.PguId like '%-' + {1} + '-%'" +
                " AND sstm.NotFromPortal=1" +
                " AND sstm.Inspectorate={0}" +
                " AND CHARINDEX('/',sstm.PguId)<>0" +
                " AND CAST(substring(sstm.PguId,CHARINDEX('/',sstm.PguId)+1,LEN(sstm.PguId)-CHARINDEX('/',sstm.PguId)) as int)>CAST(substring(PguIdAll.PguId,CHARINDEX('/',PguIdAll.PguId)+1,LEN(PguIdAll.PguId)-CHARINDEX('/',PguIdAll.PguId)) as int))" +
                " AND Not Exists" +
                " (Select sstm2.PguId" +
                " FROM [dbo].[EPGUTempCertificateIssueStatementSet] sstm2" +
                " where" +
                " sstm2.PguId like '%[[]" + DateTime.Now.Year.ToString() + "]%'" +
                " AND sstm2.PguId like '%-' + {1} + '-%'" +
                " AND sstm2.NotFromPortal=1" +
                " AND sstm2.Inspectorate={0}" +
                " AND CHARINDEX('/',sstm2.PguId)<>0" +
                " AND CAST(substring(sstm2.PguId,CHARINDEX('/',sstm2.PguId)+1,LEN(sstm2.PguId)-CHARINDEX('/',sstm2.PguId)) as int)>CAST(substring(PguIdAll.PguId,CHARINDEX('/',PguIdAll.PguId)+1,LEN(PguIdAll.PguId)-CHARINDEX('/',PguIdAll.PguId)) as int))" +
                " AND Not Exists" +
                " (Select sstm3.PguId" +
                " FROM [dbo].[EPGUTimeResolutionIssueStatementSet] sstm3" +
                " where" +
                " sstm3.PguId like '%[[]" + DateTime.Now.Year.ToString() + "]%'" +
                " AND sstm3.PguId like '%-' + {1} + '-%'" +
                " AND sstm3.NotFromPortal=1" +
                " AND sstm3.Inspectorate={0}" +
                " AND CHARINDEX('/',sstm3.PguId)<>0" +
                " AND CAST(substring(sstm3.PguId,CHARINDEX('/',sstm3.PguId)+1,LEN(sstm3.PguId)-CHARINDEX('/',sstm3.PguId)) as int)>CAST(substring(PguIdAll.PguId,CHARINDEX('/',PguIdAll.PguId)+1,LEN(PguIdAll.PguId)-CHARINDEX('/',PguIdAll.PguId)) as int))";
                // {0} receives inspectorateCode and {1} receives unitNumber, with "0" used when
                // unitNumber is null. Only the first returned PguId is used.
                string maxApplyNumber = _unitOfWork.ExecuteQuery<string>(sql, inspectorateCode, unitNumber ?? "0").FirstOrDefault();
                // Takes the text after the first '/' and adds one. For example, an existing "[Y]
                // 04-3-12/41" with themeCode "07" returns "[Y] 04-3-07/42". A null unitNumber
                // becomes "0" and a null themeCode becomes "00". When no row is found, numbering
                // restarts at "/1".
                if (maxApplyNumber != string.Empty && maxApplyNumber != null)
                    return "[" + DateTime.Now.Year.ToString() + "]" + " 04-" +
                           ((null==unitNumber)?"0":unitNumber) + "-" + ((null==themeCode)?"00":themeCode) + "/" +
                           (Convert.ToInt64(maxApplyNumber.Substring(maxApplyNumber.IndexOf("/") + 1))+1).ToString();
                else
                    return "[" + DateTime.Now.Year.ToString() + "]" + " 04-" +
                           ((null == unitNumber) ? "0" : unitNumber) + "-" + ((null == themeCode) ? "00" : themeCode) + "/" +
                           "1";
            }
            return string.Empty;
        }
    }
}
