/*
 * Picks EPGU statement status types for a region and finds one status record for an object.
 * GetForServiceType maps the region code to a fixed set of status-type Ids. For regions 76 and 77
 * it also adds the types tied to the given service type. For region 77 it then filters the result
 * by a region option read through RegionOptionDAO on the shared unit of work.
 * GetStatusesByPguIdFirstWithPrefix joins an object's status records to their types, orders them
 * newest first and walks that array twice to choose one record.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU.Interface;

namespace IS.DaldeNia.DAL.EPGU
{
    public partial class EPGUStatementStatusTypeDAO : AbstractDAO<EPGUStatementStatusType>, IEPGUStatementStatusTypeDAO
    {
        #region Метод(ы) IEntityDAO
        /// <summary>
        /// Returns the status types a region may use. serviceTypeId is only used for regions 76 and
        /// 77; every other listed region gets a fixed Id set, and any unlisted region gets the
        /// whole table.
        /// </summary>
        public List<EPGUStatementStatusType> GetForServiceType(long serviceTypeId, byte regionCode)
        {
            if(regionCode == 76) 
            {
                // Each Where runs as its own query and is materialized, so the two lists are
                // separate and are only joined in memory.
                List<EPGUStatementStatusType> result = DbSet.Where(x => x.Id == 1 ||
                                                                    x.Id == 3 ||
                                                                    x.Id == 7 ||
                                                                    x.Id == 44).ToList();
                
                // A type whose Id is in the fixed set and whose EPGUServiceType_Id also matches is
                // returned twice, because AddRange does not remove duplicates.
                List<EPGUStatementStatusType> additional = DbSet.Where(x => x.EPGUServiceType_Id == serviceTypeId).ToList();
                if (additional != null && additional.Count > 0)
                {
                    result.AddRange(additional);
                }
                
                return result;
            }

            // Region 77 builds the same fixed-plus-service-type list, then keeps or drops each
            // entry by its IsNewModel flag and the region option.
            if (regionCode == 77) 
            {
                List<EPGUStatementStatusType> list = DbSet.Where(x => x.Id == 774101 ||
                                                                    x.Id == 774102 ||
                                                                    x.Id == 774202 ||
                                                                    x.Id == 774203 ||
                                                                    x.Id == 774301 ||
                                                                    x.Id == 774302).ToList();

                List<EPGUStatementStatusType> additional = DbSet.Where(x => x.EPGUServiceType_Id == serviceTypeId).ToList();
                if (additional != null && additional.Count > 0)
                {
                    list.AddRange(additional);
                }

                // Entries whose IsNewModel is false are dropped by both branches below.
                List<EPGUStatementStatusType> result = new List<EPGUStatementStatusType>();
                // Get(368) is dereferenced directly, so the region option must exist for region
                // 77. A ValueData of exactly "0" selects the unflagged entries; any other value
                // selects the flagged branch.
                if (new RegionOptionDAO(_unitOfWork).Get(368).ValueData == "0")
                {
                    // Keeps only entries whose IsNewModel is null.
                    result = list.Where(x => !x.IsNewModel.HasValue).ToList();
                }
                else
                {
                    // Keeps entries with IsNewModel true, and keeps a null-flagged entry only when
                    // no true-flagged entry in the list has the same Code, ReasonCode and
                    // PrefixCode. For example, null-flagged (A,1,X) and true-flagged (A,1,X) leave
                    // just the true one, while a null-flagged (B,1,X) with no such partner is
                    // kept.
                    foreach (var item in list)
                    {
                        if (item.IsNewModel == true)
                        {
                            result.Add(item);
                        }
                        else if(!item.IsNewModel.HasValue && !list.Exists(x => x.IsNewModel == true && x.Code == item.Code && x.ReasonCode == item.ReasonCode && x.PrefixCode == item.PrefixCode ))
                        {
                            result.Add(item);
                        }
                    }
                }
                return result;

            }

            // The remaining regions ignore serviceTypeId and return a hard-coded Id set. Ids with
            // no row in the table simply yield nothing.
            if (regionCode == 35)
            {
                return DbSet.Where(x => x.Id == 1 ||
                                        x.Id == 3 ||
                                        x.Id == 4 ||
                                        x.Id == 6 ||
                                        x.Id == 7 ||
                                        x.Id == 33 ||
                                        x.Id == 44 ||
                                        x.Id == 77 ||
                                        x.Id == 888).ToList();
            }                         
            // These regions share one Id set.
            if(regionCode == 62 ||
               regionCode == 54 ||
               regionCode == 39 ||
               regionCode == 44 ||
               regionCode == 25 ||
               regionCode == 56 ||
               regionCode == 45 ||
               regionCode == 46 ||
               regionCode == 26 ||
               regionCode == 63 ||
               regionCode == 73 ||
               regionCode == 69 ||
               regionCode == 36 ||
               regionCode == 28 ||
               regionCode == 86)
            { 
                return DbSet.Where(x => x.Id == 1 ||
                                        x.Id == 3 ||
                                        x.Id == 4 ||
                                        x.Id == 7 ||
                                        x.Id == 33 ||
                                        x.Id == 44 ||
                                        x.Id == 77
                                        ).ToList();
            }                              
            if (regionCode == 24) 
            {
                return DbSet.Where(x => x.Id == 1 ||
                                        x.Id == 3 ||
                                        x.Id == 4 ||
                                        x.Id == 7 ||
                                        x.Id == 33 ||
                                        x.Id == 44 ||
                                        x.Id == 77 ||
                                        x.Id == 11 ||
                                        x.Id == 12 ||
                                        x.Id == 6 ||
                                        x.Id == 444 ||
                                        x.Id == 777 ||
                                        x.Id == 888
                                        ).ToList();
            }                             
            if (regionCode == 2)
            {
                return DbSet.Where(x => x.Id == 1 ||
                                        x.Id == 3 ||
                                        x.Id == 4 ||
                                        x.Id == 7 ||
                                        x.Id == 33 ||
                                        x.Id == 44 ||
                                        x.Id == 77 ||
                                        x.Id == 12
                                        ).ToList();
            }                              
            if (regionCode == 50) 
            {
                return DbSet.Where(x => x.Id == 1 ||
                                        x.Id == 3 ||
                                        x.Id == 4 ||
                                        x.Id == 7 ||
                                        x.Id == 33 ||
                                        x.Id == 44 ||
                                        x.Id == 77 ||
                                        x.Id == 17 ||
                                        x.Id == 81 ||
                                        x.Id == 18 ||
                                        x.Id == 801 ||
                                        x.Id == 792 ||
                                        x.Id == 793 ||
                                        x.Id == 54 ||
                                        x.Id == 6 ||
                                        x.Id == 39 ||
                                        x.Id == 31 ||
                                        x.Id == 441 ||
                                        x.Id == 41 ||
                                        x.Id == 43 ||
                                        x.Id == 57 ||
                                        x.Id == 79 ||
                                        x.Id == 80 ||
                                        x.Id == 41 ||
                                        x.Id == 791 ||
                                        x.Id == 801 ||
                                        x.Id == 55 ||
                                        x.Id == 551 ||
                                        x.Id == 552 ||
                                        x.Id == 32
                                        ).ToList();
            }                              
            if (regionCode == 48) 
            {
                return DbSet.Where(x => x.Id == 1 ||
                                        x.Id == 3 ||
                                        x.Id == 4 ||
                                        x.Id == 7 ||
                                        x.Id == 33 ||
                                        x.Id == 44 ||
                                        x.Id == 77 ||
                                        x.Id == 333 ||
                                        x.Id == 777
                                        ).ToList();
            }                              
            if (regionCode == 71) 
            {
                return DbSet.Where(x => x.Id == 1 ||
                                        x.Id == 3 ||
                                        x.Id == 4 ||
                                        x.Id == 7 ||
                                        x.Id == 33 ||
                                        x.Id == 44 ||
                                        x.Id == 77 ||
                                        x.Id == 35
                                        ).ToList();
            }                              

            // Fallback for any region code not matched above.
            return DbSet.ToList();
        }

        /// <summary>
        /// Returns the newest status record of the object that has the same Code, ReasonCode and
        /// PrefixCode as the oldest record in the newest unbroken run of records carrying the given
        /// prefix. Returns null when there is no such run.
        /// </summary>
        public EPGUStatementStatusView GetStatusesByPguIdFirstWithPrefix(string pguId, string prefix)
        {
            EPGUStatementStatusView result = null;

            // The inner join drops status records whose StatusCode matches no type Id. The
            // anonymous projection goes to the query provider, and the view objects are built in
            // memory after AsEnumerable.
            var pguStatements = (from p in _unitOfWork.DbSet<EPGUStatementStatus>() 
                                    join st in DbSet on p.StatusCode equals st.Id
                                 where p.Object_Id == pguId
                                    orderby p.StatusChangeDate descending
                                    select new
                                    {
                                        p.Id,
                                        p.StatusCode,
                                        p.StatusChangeDate,

                                        st.Code,
                                        st.ReasonCode,
                                        st.PrefixCode,
                                        p.Note
                                    }).AsEnumerable().Select(p => new EPGUStatementStatusView
                                    {
                                        Id = p.Id,
                                        StatusCode = p.StatusCode,
                                        StatusChangeDate = p.StatusChangeDate,

                                        Code = p.Code,
                                        ReasonCode = p.ReasonCode,
                                        PrefixCode = p.PrefixCode,
                                        Note = p.Note
                                    }).ToArray();

            // The scan moves from newest to oldest and stops at the first record whose PrefixCode
            // differs from the given prefix. If the array is empty or every record carries the
            // prefix, no mismatch is found and result stays null.
            for (int i = 0; i < pguStatements.Length && result == null; i++)
            {
                if (pguStatements[i].PrefixCode != prefix)
                {
                    // When the newest record already has a different prefix, there is no leading
                    // run, so the method ends with null.
                    if (i == 0) break;
                    // The record just before the mismatch is the oldest of the leading run. For
                    // example, prefixes [P, P, Q] stop at index 2 and pick index 1.
                    result = pguStatements[i - 1];
                }
            }            
                
            EPGUStatementStatusView result2 = null;

            if (result != null)
            {
                // The first match in newest-first order is the newest record with the same code
                // triple. Because result itself is in the array, a match always exists. With codes
                // [B, B] in the run above, index 0 is returned instead of index 1.
                for (int i = 0; i < pguStatements.Length && result2 == null; i++)
                {
                    if (pguStatements[i].Code == result.Code &&
                        pguStatements[i].ReasonCode == result.ReasonCode &&
                        pguStatements[i].PrefixCode == result.PrefixCode
                        )
                        result2 = pguStatements[i];
                }
            }
            // Null whenever the first pass found no record.
            return result2;

        }
        #endregion
    }
}
