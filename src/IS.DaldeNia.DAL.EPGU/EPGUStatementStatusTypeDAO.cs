/*
 * Reads rows of EPGUStatementStatusTypeSet through the inherited _unitOfWork supplied to the
 * constructor; each method builds a raw SQL string and materialises it with ExecuteQuery. The
 * first three methods look up entries by service type and OrderNumber. The rest map a current
 * status code, and in some methods a region code or an administrator flag, to a fixed list of Ids
 * through if chains. No state is kept between calls, so the methods can be called in any order.
 * GetTypicalEPGU, GetTypicalEPGUWith7 and GetForRegion63 throw NotSupportedException for codes
 * they do not list, while GetForRegion48 and GetForRegion73 fall back to Ids 3 and 44.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.DAL.Operation;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// DAO для класса состояния заявлений по ЕПГУ.
    /// </summary>
    public partial class EPGUStatementStatusTypeDAO : AbstractDAO<EPGUStatementStatusType>, IEPGUStatementStatusTypeDAO
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EPGUStatementStatusTypeDAO"/> class.
        /// </summary>
        /// <param name="context"></param>
        public EPGUStatementStatusTypeDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// Получить состояние по ID состояния на ЕПГУ.
        /// </summary>
        public EPGUStatementStatusType GetByServiceType(long serviceType_Id)
        {
            // First() throws InvalidOperationException when no row has this EPGUServiceType_Id.
            // The query has no ORDER BY, so when several rows match, the database decides which
            // one is returned.
            return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE EPGUServiceType_Id=" + serviceType_Id.ToString()).First();
        }

        /// <summary>
        /// Получить состояния по ID состояния на ЕПГУ.
        /// </summary>
        public List<EPGUStatementStatusType> GetByServiceTypeAfterNumber(long serviceType_Id, int orderNumber)
        {
            // Takes the row with the smallest OrderNumber strictly greater than orderNumber, so
            // the row at orderNumber itself is excluded. For example, with OrderNumbers 1, 2, 3, 4
            // and orderNumber 2, firstType is the row at 3.
            EPGUStatementStatusType firstType = _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE EPGUServiceType_Id=" + serviceType_Id.ToString() + " AND OrderNumber>" + orderNumber.ToString() + " ORDER BY OrderNumber").FirstOrDefault();
            // The query is the same as the one above, but LastOrDefault over the ascending order
            // yields the highest OrderNumber: row 4 in the example above. When nothing follows
            // orderNumber, both variables are null.
            EPGUStatementStatusType lastType = _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE EPGUServiceType_Id=" + serviceType_Id.ToString() + " AND OrderNumber>" + orderNumber.ToString() + " ORDER BY OrderNumber").LastOrDefault();
            List<EPGUStatementStatusType> statusTypes = new List<EPGUStatementStatusType>();
            if (firstType != null)
            {
                statusTypes.Add(firstType);
            }
            // Both rows come from the same query, so firstType is non-null whenever lastType is.
            // Comparing by Name means one element is returned when a single row remains or when
            // the first and last rows share a name. The list therefore holds zero, one or two
            // entries.
            if (lastType != null && lastType.Name != firstType.Name)
            {
                statusTypes.Add(lastType);
            }

            return statusTypes;
        }

        /// <summary>
        /// Returns only the next entry after orderNumber, using the same strict comparison as
        /// above, or null when none follows.
        /// </summary>
        public EPGUStatementStatusType GetOneByServiceTypeAfterNumber(long serviceType_Id, int orderNumber)
        {
            return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE EPGUServiceType_Id=" + serviceType_Id.ToString() + " AND OrderNumber>" + orderNumber.ToString() + " ORDER BY OrderNumber").FirstOrDefault();
        }

        /// <summary>
        /// regionCode 48 adds Id 777 to the base set and 76 adds Id 88; every other code gets Ids
        /// 7, 44 and 3. The IN clause does not order the rows, so the list comes back in whatever
        /// order the database returns.
        /// </summary>
        public List<EPGUStatementStatusType> GetForPortalRPGU(byte regionCode)
        {
            if (regionCode == 48)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7,777,44,3)").ToList();
            }
            else if (regionCode == 76)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7,44,3,88)").ToList();

            }
            else
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7,44,3)").ToList();
            }
        }

        /// <summary>
        /// null and 0 share the first branch, because comparing a null long? with a constant is
        /// false and would otherwise fall through to the throw. Each listed code returns a fixed
        /// set, and codes 3 and 44 return only themselves. For example, 8 gives Ids 88, 3 and 44,
        /// while 88 gives Ids 3 and 44.
        /// </summary>
        public List<EPGUStatementStatusType> GetTypicalEPGU(long? statusCode)
        {
            if (statusCode == null || statusCode == 0)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1,44)").ToList();
            }
            if (statusCode == 1)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,44)").ToList();
            }
            if (statusCode == 8)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (88,3,44)").ToList();
            }
            if (statusCode == 88)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,44)").ToList();
            }
            if (statusCode == 3)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3)").ToList();
            }
            if (statusCode == 44)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (44)").ToList();
            }
            // Any code not listed above, such as 7, ends here instead of returning an empty list.
            throw new NotSupportedException("GetTypicalEPGU. Неизвестный statusCode");
        }

        /// <summary>
        /// Matches GetTypicalEPGU, except that Id 7 is added to the lists for 1, 8 and 88, and 7 is
        /// itself accepted as a code. For example, 1 gives Ids 7, 3 and 44, and 7 then gives Ids 3
        /// and 44.
        /// </summary>
        public List<EPGUStatementStatusType> GetTypicalEPGUWith7(long? statusCode)
        {
            if (statusCode == null || statusCode == 0)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1,44)").ToList();
            }
            if (statusCode == 1)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7,3,44)").ToList();
            }
            if (statusCode == 7)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,44)").ToList();
            }
            if (statusCode == 8)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7,88,3,44)").ToList();
            }
            if (statusCode == 88)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7,3,44)").ToList();
            }
            if (statusCode == 3)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3)").ToList();
            }
            if (statusCode == 44)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (44)").ToList();
            }
            throw new NotSupportedException("GetTypicalEPGUWith7. Неизвестный statusCode");
        }


        /// <summary>
        /// The same six Ids are returned for every region, and regionCode 48 adds Id 777.
        /// </summary>
        public List<EPGUStatementStatusType> GetForNotFromPortal(byte regionCode)
        {
            if (regionCode == 48)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1,4,7,77,777,44,33)").ToList();
            }
            else
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1,4,7,77,44,33)").ToList();
            }
        }

        /// <summary>
        /// isAdministrator matters only for codes 7, 777 and 33. In each of those cases the
        /// administrator list equals the non-administrator list plus one extra Id: 1 for code 7, 7
        /// for code 777, and 777 for code 33.
        /// </summary>
        public List<EPGUStatementStatusType> GetForRegion48(long? statusCode, bool isAdministrator)
        {
            if (statusCode == null || statusCode == 0)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1,44)").ToList();
            }
            if (statusCode == 1)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7,4)").ToList();
            }
            if (statusCode == 7)
            {
                // A non-administrator at code 7 is offered Ids 777, 33 and 44 without Id 1.
                if (!isAdministrator)
                {
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (777,33,44)").ToList();
                }
                else
                {
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1,777,33,44)").ToList();
                }
            }
            if (statusCode == 777)
            {
                if (!isAdministrator)
                {
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (33,77,44)").ToList();
                }
                else
                {
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7,33,77,44)").ToList();
                }
            }
            // Code 8 ignores isAdministrator and returns the same set as code 7 for a
            // non-administrator.
            if (statusCode == 8)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (777,33,44)").ToList();
            }
            if (statusCode == 88)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (777,33,77,44)").ToList();
            }
            if (statusCode == 33)
            {
                if (!isAdministrator)
                {
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,333)").ToList();
                }
                else
                {
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,333,777)").ToList();
                }
            }
            // Codes 3, 77 and 44 return only themselves, whatever the value of isAdministrator.
            if (statusCode == 3)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3)").ToList();
            }
            if (statusCode == 77)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (77)").ToList();
            }
            if (statusCode == 44)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (44)").ToList();
            }
            // Unlike GetTypicalEPGU, an unrecognised code does not throw: it gets Ids 3 and 44,
            // just as codes 4 and 333 do.
            return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,44)").ToList();
        }

        /// <summary>
        /// Follows the GetTypicalEPGU mapping, but adds Id 25 to the lists for codes 1, 8 and 88.
        /// For example, 8 gives Ids 88, 3, 25 and 44.
        /// </summary>
        public List<EPGUStatementStatusType> GetForRegion73(long? statusCode, bool isAdministrator)
        {
            if (statusCode == null || statusCode == 0)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1,44)").ToList();
            }
            if (statusCode == 1)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,25,44)").ToList();
            }
            if (statusCode == 8)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (88,3,25,44)").ToList();
            }
            if (statusCode == 88)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,25,44)").ToList();
            }
            if (statusCode == 3)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3)").ToList();
            }
            if (statusCode == 44)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (44)").ToList();
            }
            // Any other code, including 7 and 25, falls back to Ids 3 and 44 instead of throwing.
            return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,44)").ToList();
        }


        /// <summary>
        /// The starting set for null or 0 is Ids 7 and 44 rather than Ids 1 and 44. Code 1 has no
        /// branch here, and code 7 returns itself along with Ids 3 and 44.
        /// </summary>
        public List<EPGUStatementStatusType> GetForRegion63(long? statusCode, bool isAdministrator)
        {
            if (statusCode == null || statusCode == 0)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7,44)").ToList();
            }
            if (statusCode == 7)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7,3,44)").ToList();
            }
            if (statusCode == 8)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (88,7,3,44)").ToList();
            }
            if (statusCode == 88)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7,3,44)").ToList();
            }
            if (statusCode == 3)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3)").ToList();
            }
            if (statusCode == 44)
            {
                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (44)").ToList();
            }
            // Codes outside 0, 7, 8, 88, 3 and 44, including 1, throw here, so callers must pass
            // only statuses this chain can produce.
            throw new NotSupportedException("GetForRegion63. Неизвестный statusCode");
        }

    }
}
