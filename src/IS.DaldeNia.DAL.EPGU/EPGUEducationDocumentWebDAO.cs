/*
 * Reads the education-document rows of one certificate-issue statement from the view set, either
 * as a filtered and sorted list or as a plain count.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Infrastructure;
using IS.DaldeNia.Platform.DAL.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUEducationDocumentWebDAO : EPGUEducationDocumentDAO
    {
        #region Constructors

        public EPGUEducationDocumentWebDAO(UnitOfWorkBase context) : base(context) { }

        #endregion

        #region Methods
        /// <summary>
        /// The statement filter is applied first, then the caller's dynamic filters and sort.
        /// ToList runs the query at once, so the caller gets a filled list rather than a deferred
        /// query.
        /// </summary>
        public List<EPGUEducationDocument> GetAllByStatementId(long id, IDictionary<string, SearchItem> searchBy,
            IDictionary<string, string> searchByType, string sort, string defaultSortString = "EducationDocumentType: true")
        {
            return DbSetView
                .Where(x => x.EPGUCertificateIssueStatement_Id == id)
                .WhereDynamic(searchBy, searchByType)
                .OrderDynamic(sort, defaultSortString)
                .ToList();
        }

        /// <summary>
        /// Declared with new, so it hides the base method: a call made through an
        /// EPGUEducationDocumentDAO reference still reaches the base version.
        /// </summary>
        public new int CountByStatementId(long id)
        {
            return DbSetView.Count(x => x.EPGUCertificateIssueStatement_Id == id);
        }

        #endregion
    }
}
