/*
 * Looks up payment rows in the vwEPGUPayment view with SQL text. Each public Query method builds
 * the SELECT string, and the matching Get method runs it through the unit of work and wraps any
 * failure in an ApplicationException that names the method.
 */
using IS.DaldeNia.Platform.Core.Data;
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System.Collections.Generic;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUPaymentViewDAO : AbstractDAO<EPGUPaymentView>
    {
        protected string viewName
        {
            get { return "vwEPGUPayment"; }
        }

        public EPGUPaymentViewDAO(UnitOfWorkBase context) : base(context) {}

        public List<EPGUPaymentView> GetByGISGMPPaymentId(long gISGMPPaymentid)
        {
            try
            {
                return _unitOfWork.ExecuteQuery<EPGUPaymentView>(QueryGetByGISGMPPaymentId(gISGMPPaymentid)).ToList();
            }
            catch(Exception ex)
            {
                throw new ApplicationException("Ошибка в методе GetByGISGMPPaymentId.", ex);
            }
        }

        /// <summary>
        /// The id is a long, so it is formatted straight into the statement as a number without
        /// quotes.
        /// </summary>
        public string QueryGetByGISGMPPaymentId(long gISGMPPaymentid)
        {
            return String.Format("SELECT * FROM {0} WHERE GISGMPPayment_Id = {1}", viewName, gISGMPPaymentid);
        }

        public List<EPGUPaymentView> GetByPguId(string pguId)
        {
            try
            {
                return _unitOfWork.ExecuteQuery<EPGUPaymentView>(QueryGetByPguId(pguId)).ToList();
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Ошибка в методе GetByPguId.", ex);
            }
        }

        public string QueryGetByPguId(string pguId)
        {
            // Null becomes an empty string and each single quote is doubled before the value is
            // quoted, so ab'c yields WHERE PguId = 'ab''c'.
            return "SELECT * FROM " + viewName + " WHERE PguId = '" + (pguId ?? string.Empty).Replace("'", "''") + "'";
        }
    }
}
