using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;


namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// Data access for pretension commission statements, including their numbering.
    /// </summary>
    public class EPGUPretentionComissionDAO : AbstractDAO<EPGUPretentionComission>, IEPGUStatementDAO<EPGUPretentionComission>, IGetEPGUStatementPguId76
    {
        public EPGUPretentionComissionDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        public override EPGUPretentionComission GetById(long id)
        {
            var registration = DbSet.Single(x => x.Id == id);
            // The result is discarded. The call only loads the ownership commission documents
            // through the same unit of work.
            new EPGUOwnershipComissionDocumentDAO(_unitOfWork).Get(registration.Id);
            return registration;
        }

        public EPGUPretentionComission GetByPguId(string pguId)
        {
            // Single throws when no row or more than one row has this PguId.
            var registration = DbSet.Single(x => x.PguId == pguId);
            new EPGUOwnershipComissionDocumentDAO(_unitOfWork).Get(registration.Id);
            return registration;
        }

        #region PguId Members

        public long GetEPGUPretentionComissionPguId()
        {
            string CurrentRegionCode = Current.RegionCode.ToString();
            string CurrentInspectorateCode = Current.InspectorateCode.ToString().PadLeft(3, '0');

            // Same scheme as the mortgage numbers, with the "*PR" prefix. Example: region 25 and
            // inspectorate 7 search for "*PR25007". Max compares strings, so numeric order holds
            // only while the suffixes have equal length.
            var statementPguId = _unitOfWork.DbSet<EPGUPretentionComission>()
                                            .Where(c => c.PguId.Contains("*PR" + CurrentRegionCode + CurrentInspectorateCode))
                                            .Select(c => c.PguId.Substring(3)).Max();

            // Convert.ToInt64 throws if the suffix holds anything other than digits.
            if (statementPguId != string.Empty && statementPguId != null)
                return Convert.ToInt64(statementPguId) + 1;
            else
                return DomainObject.GetNumber(Current.RegionCode, Current.InspectorateCode, Current.WorkplaceCode, 1);
        }


        #endregion

        #region IGetEPGUStatementPguId76 Members

        public string GetEPGUStatementPguId76(int inspectorateCode, string unitNumber, string themeCode)
        {
            if (Current.RegionCode == 76)//Ярославль
            {
                // The sequence is counted per year, unit and inspectorate within this table only,
                // so it runs apart from the mortgage numbers. '[[]' matches a literal '['.
                var queryPguId = "Select sst.PguId FROM [dbo].[EPGUPretentionComissionSet] sst where sst.PguId like '%[[]"
                    + DateTime.Now.Year.ToString() +@"]%' AND sst.PguId like '%-' + {1} + '-%' AND sst.NotFromPortal=1 AND sst.Inspectorate={0} AND CHARINDEX('/',sst.PguId)<>0 AND Not Exists (Select sst2.PguId FROM [dbo].[EPGUPretentionComissionSet] sst2 where sst2.PguId like '%[[]"
                    + DateTime.Now.Year.ToString() + @"]%' AND sst2.PguId like '%-' + {1} + '-%' AND sst2.NotFromPortal=1 AND sst2.Inspectorate={0} AND CHARINDEX('/',sst2.PguId)<>0 AND CAST(substring(sst2.PguId,CHARINDEX('/',sst2.PguId)+1,LEN(sst2.PguId)-CHARINDEX('/',sst2.PguId)) as int)>CAST(substring(sst.PguId,CHARINDEX('/',sst.PguId)+1,LEN(sst.PguId)-CHARINDEX('/',sst.PguId)) as int))";

                // A null unit is searched as "0", the same value written into the new number.
                var queryResult = _unitOfWork.ExecuteQuery<string>(queryPguId, inspectorateCode, unitNumber ?? "0").FirstOrDefault();

                // If the highest existing number ends in "/9", the result ends in "/10". Otherwise
                // numbering starts at "/1".
                if (queryResult != string.Empty && queryResult != null)
                    return "[" + DateTime.Now.Year.ToString() + "] 04-" +  (unitNumber ?? "0") + "-" + (themeCode ?? "00") + "/" + (Convert.ToInt64(queryResult.Substring(queryResult.IndexOf("/") + 1)) + 1).ToString();
                else
                    return "[" + DateTime.Now.Year.ToString() + "] 04-" + (unitNumber ?? "0") +  "-" + (themeCode ?? "00") + "/1";
            }
            return string.Empty;
        }

        #endregion
    }
}
