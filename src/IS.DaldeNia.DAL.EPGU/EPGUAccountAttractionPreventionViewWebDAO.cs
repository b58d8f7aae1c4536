/*
 * Reads rows of the vwAttractionCheckupPrevention view for a paged register, and rows of
 * vwAttractionCheckupPreventionForNotice for one person. GetAllWithPaging builds a filtered SQL
 * text with GetQueryByFilter and asks the base class for the total over that text. It then wraps
 * the text with GetPaging and runs it through the unit of work. Any failure in either public
 * method is rethrown, wrapped with a message that names the method and class.
 */
using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System.Linq;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUAccountAttractionPreventionViewWebDAO : AbstractRegisterDAO<EPGUAccountAttractionPreventionView>
    {
        public EPGUAccountAttractionPreventionViewWebDAO(UnitOfWorkBase unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Declared without a setter or initializer, so it always returns null.
        /// </summary>
        protected override string registerName { get; }

        protected override string viewName => "vwAttractionCheckupPrevention";

        protected override string orderBy => "PersonName";

        /// <summary>
        /// Starts from WHERE 1 = 1 so each optional condition can be added the same way, as " AND
        /// ...". Single quotes in names and addresses are doubled, so a value a'b becomes '%a''b%'
        /// inside the LIKE literal. The search fragment is appended as given, so it must supply its
        /// own leading AND.
        /// </summary>
        protected string GetQueryByFilter(string personName, string address, string search, long? inspectorate_Id)
        {
            var query = $"SELECT * FROM {viewName} WHERE 1 = 1";
            if (!string.IsNullOrWhiteSpace(personName))
            {
                query += $" AND PersonName LIKE '%{personName.Replace("'", "''")}%'";
            }
            if (!string.IsNullOrWhiteSpace(address))
            {
                query += $" AND Address LIKE '%{address.Replace("'", "''")}%' ";
            }

            if (!string.IsNullOrWhiteSpace(search))
            {
                query += search;
            }
            if (inspectorate_Id.HasValue)
            {
                query += $" AND Inspectorate_Id = {inspectorate_Id} ";
            }
            return query;
        }
        public List<EPGUAccountAttractionPreventionView> GetAllWithPaging(int page, int limit, string sort, string search, string personName, string address, long? inspectorate_Id, out ITotalCounter count)
        {
            try
            {
                var query = GetQueryByFilter(personName, address, search, inspectorate_Id);
                // The total is taken from the unpaged text, so it counts every match and not just
                // one page.
                count = GetCount(query);
                query = GetPaging(query, page, limit, sort);
                // When the total is zero, the paged query is skipped and an empty list is
                // returned.
                return count.Count > 0 ? _unitOfWork.ExecuteQuery<EPGUAccountAttractionPreventionView>(query).ToList() : new List<EPGUAccountAttractionPreventionView>();
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка в методе GetAllWithPaging в EPGUAccountAttractionPreventionViewWebDAO; ", ex);
            }

        }

        /// <summary>
        /// The person number is a long, so it is inserted directly into the SQL text.
        /// </summary>
        protected string GetQueryForNotice(long personNUmber)
        {
            return $"SELECT * FROM vwAttractionCheckupPreventionForNotice WHERE PersonNumber = {personNUmber}";
        }

        public List<AttractionNoticeCheckupView> GetAttractionForNotice(long personNUmber)
        {
            try
            {
                var query = GetQueryForNotice(personNUmber);
                return _unitOfWork.ExecuteQuery<AttractionNoticeCheckupView>(query).ToList();
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка в методе GetAttractionForNotice в EPGUAccountAttractionPreventionViewWebDAO; ", ex);
            }


        }

    }
}
