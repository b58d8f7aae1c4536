/*
 * Reads responsible inspectors for one account type from one of four database views by building
 * SQL text and running it through the unit of work. GetViewByType picks the view. The GetQuery
 * overloads then add either an Inspectorate_Id filter or a join to InspectorateSet on the
 * inspectorate code. Both public getters turn the rows into a list. Each layer wraps exceptions
 * with its own method name, so a failure arrives nested several levels deep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class ResponsibleInspectorViewWebDAO : AbstractDAO<ResponsibleInspectorView>
    {       
        public ResponsibleInspectorViewWebDAO(UnitOfWorkBase unitOfWork) : base(unitOfWork)
        {
        }

        private string GetViewByType(EPGUAccountTypeEnum accountTypeEnum)
        {
            try
            {
                string queryStr = "SELECT * FROM ";
                // An account type with no view throws, and the catch below wraps that exception
                // again.
                switch (accountTypeEnum)
                {
                    case EPGUAccountTypeEnum.CarRegistration:
                        queryStr += " vwEPGUAccountCarResponsibleInspectors ";
                        break;
                    case EPGUAccountTypeEnum.CertificateIssue:
                        queryStr += " vwEPGUAccountCertificateResponsibleInspectors ";
                        break;
                    case EPGUAccountTypeEnum.Attraction:
                        queryStr += " vwEPGUAccountAttractionResponsibleInspectors ";
                        break;
                    case EPGUAccountTypeEnum.RegisterOperators:
                        queryStr += " vwEPGUAccountResponsibleInspectors ";
                        break;
                    default:
                        throw new Exception("Неизвестный тип услуг");
                }

                return queryStr;
            }
            catch (Exception exp)
            {
                throw new Exception("Ошибка в методе GetViewByType; ", exp);
            }
        }

        private string QueryByInspectorateId(long? inspectorate_Id)
        {
            string queryStr = string.Empty;
            if (inspectorate_Id.HasValue)
            {
                // A null Id adds no filter, so every row of the view is returned; Id 5 gives "
                // WHERE Inspectorate_Id = 5 ".
                queryStr = string.Format(" WHERE Inspectorate_Id = {0} ", inspectorate_Id);
            }

            return queryStr;
        }

        protected string GetQuery(EPGUAccountTypeEnum accountTypeEnum, long? inspectorate_Id)
        {
            try
            {
                // For CarRegistration and Id 5 the text becomes the car view's SELECT, then WHERE
                // Inspectorate_Id = 5, then ORDER BY Name.
                return GetViewByType(accountTypeEnum) + QueryByInspectorateId(inspectorate_Id) + " ORDER BY Name";
            }
            catch (Exception exp)
            {
                throw new Exception("Ошибка в методе GetQuery; ", exp);
            }
        }

        /// <summary>
        /// An int argument binds to this overload rather than the long? one, because int? is the
        /// better conversion target. Here the filter is a join on the inspectorate code instead of
        /// the Id.
        /// </summary>
        protected string GetQuery(EPGUAccountTypeEnum accountTypeEnum, int? inspectorateCode)
        {
            try
            {
                var queryStr = GetViewByType(accountTypeEnum);

                if (inspectorateCode.HasValue)
                {
                    // The join condition keeps only view rows whose inspectorate has the given
                    // code.
                    queryStr += $" as vw JOIN InspectorateSet insp ON vw.Inspectorate_Id = insp.Id AND insp.Code = {inspectorateCode}";
                }

                queryStr += " ORDER BY vw.Name";

                return queryStr;
            }
            catch (Exception exp)
            {
                throw new Exception("Ошибка в методе GetQuery; ", exp);
            }
        }

        public List<ResponsibleInspectorView> GetAll(EPGUAccountTypeEnum accountTypeEnum, long? inspectorate_Id)
        {
            try
            {
                // inspectorate_Id is long?, so this call picks the Id-filter overload.
                var queryStr = GetQuery(accountTypeEnum, inspectorate_Id);

                return _unitOfWork.ExecuteQuery<ResponsibleInspectorView>(queryStr).ToList();
            }
            catch (Exception exp)
            {
                throw new Exception("Ошибка в методе GetAll; ", exp);
            }
        }

        public List<ResponsibleInspectorView> GetAllByInspectorateCode(EPGUAccountTypeEnum accountTypeEnum, int inspectorateCode)
        {
            try
            {
                var queryStr = GetQuery(accountTypeEnum, inspectorateCode);
                return _unitOfWork.ExecuteQuery<ResponsibleInspectorView>(queryStr).ToList();
            }
            catch (Exception exp)
            {
                throw new Exception("Ошибка в методе GetAll; ", exp);
            }
        }
    }
}
