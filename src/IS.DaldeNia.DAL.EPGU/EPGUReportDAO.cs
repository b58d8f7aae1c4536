/*
 * Runs reports on portal statements through SQL table-valued functions and maps their rows to view
 * types. Every report method passes beginDate and endDate through StartOfDay and EndOfDay before
 * use. Arguments are then bound to the {n} placeholders by position. The region code comes from
 * the caller in ReportEpguStatementByType and from Current.RegionCode in the other methods that
 * send one. The Moscow reports split into a method that builds the query text with
 * BuildQueryString and a method that normalises the dates, runs that text and wraps any failure in
 * an ApplicationException named after the calling method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUReportDAO : AbstractDAO
    {
        #region Constructors

        public EPGUReportDAO(IS.DaldeNia.DAL.Common.UnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }
        #endregion

        #region Custom


        /// <summary>
        /// Sends currentRegionCode as the first function argument, ahead of the inspectorate code;
        /// rows are sorted by Name.
        /// </summary>
        public List<EpguReportView> ReportEpguStatementByType(int? inspectorateCode, DateTime? beginDate, DateTime? endDate, bool handAdd, bool fromPortal, byte currentRegionCode)
        {
            beginDate = beginDate.StartOfDay();
            endDate = endDate.EndOfDay();

            return _unitOfWork.ExecuteQuery<EpguReportView>(
                "SELECT * FROM dbo.fnReportEpguStatementByType ({0}, {1}, {2}, {3}, {4}, {5}) ORDER BY Name",
                currentRegionCode, inspectorateCode, beginDate, endDate, handAdd, fromPortal).ToList();
        }
        

        public List<EpguReportView> ReportEpguStatementByInspectorate(int? inspectorateCode, DateTime? beginDate, DateTime? endDate, bool handAdd, bool fromPortal, bool chRegistration, bool chCertificate, bool chCertificateEdit, long? servicegroupId)
        {
            beginDate = beginDate.StartOfDay();
            endDate = endDate.EndOfDay();

            // Region 50 gets its own function. It takes the three ch flags in place of
            // servicegroupId. Other regions get servicegroupId and the flags are ignored.
            if (Current.RegionCode != RegionConsts.Moscow_50)
            {
                return _unitOfWork.ExecuteQuery<EpguReportView>(
                "SELECT * FROM dbo.fnReportEpguStatementByInspectorate ({0}, {1}, {2}, {3}, {4}, {5}, {6}) ORDER BY Code",
                Current.RegionCode, inspectorateCode, beginDate, endDate, handAdd, fromPortal, servicegroupId).ToList();
            }
            else
            {
                // Nine arguments: region, inspectorate, the two dates, handAdd, fromPortal, then
                // chRegistration, chCertificate and chCertificateEdit in that order.
                return _unitOfWork.ExecuteQuery<EpguReportView>(
                "SELECT * FROM dbo.fnReportEpguStatementByInspectorate50 ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}) ORDER BY Code",
                Current.RegionCode, inspectorateCode, beginDate, endDate, handAdd, fromPortal, chRegistration, chCertificate, chCertificateEdit).ToList();
            }            
        }
        
        /// <summary>
        /// Only builds the text; the dates are used as given, so a caller must normalise them as
        /// ReportEpguStatementByInspectorateMoscow does.
        /// </summary>
        public string ReportEpguStatementByInspectorateMoscowQuery(int? currentRegionCode, int? inspectorateCode, DateTime? beginDate, DateTime? endDate, bool handAdd, bool fromPortal, long? servicegroupId)
        {
            return _unitOfWork.BuildQueryString(
                "SELECT * FROM dbo.fnReportEpguStatementByInspectorateMoscow ({0}, {1}, {2}, {3}, {4}, {5}, {6}) ORDER BY Code",
                currentRegionCode, inspectorateCode, beginDate, endDate, handAdd, fromPortal, servicegroupId);
        }

        /// <summary>
        /// Runs the text from ReportEpguStatementByInspectorateMoscowQuery with Current.RegionCode
        /// and the normalised dates.
        /// </summary>
        public List<EpguReportView> ReportEpguStatementByInspectorateMoscow(int? inspectorateCode, DateTime? beginDate, DateTime? endDate, bool handAdd, bool fromPortal, long? servicegroupId)
        {
            try
            {
                beginDate = beginDate.StartOfDay();
                endDate = endDate.EndOfDay();

                return _unitOfWork.ExecuteQuery<EpguReportView>(
                ReportEpguStatementByInspectorateMoscowQuery(Current.RegionCode, inspectorateCode, beginDate, endDate, handAdd, fromPortal, servicegroupId)).ToList();
            }
            catch (Exception e)
            {
                // The original exception becomes the inner exception, and the message is the
                // current method's name.
                throw new ApplicationException(ExceptionHelper.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Same argument order as the inspectorate builder, but it targets the per-inspector
        /// function; dates are not normalised here.
        /// </summary>
        public string ReportEpguStatementByInspectorMoscowQuery(int? currentRegionCode, int? inspectorateCode, DateTime? beginDate, DateTime? endDate, bool handAdd, bool fromPortal, long? servicegroupId)
        {
            return _unitOfWork.BuildQueryString(
                "SELECT * FROM dbo.fnReportEpguStatementByInspectorMoscow ({0}, {1}, {2}, {3}, {4}, {5}, {6}) ORDER BY Code",
                currentRegionCode, inspectorateCode, beginDate, endDate, handAdd, fromPortal, servicegroupId);
        }

        /// <summary>
        /// Normalises dates, then executes the inspector query built for Current.RegionCode;
        /// failures are rethrown wrapped.
        /// </summary>
        public List<EpguReportView> ReportEpguStatementByInspectorMoscow(int? inspectorateCode, DateTime? beginDate, DateTime? endDate, bool handAdd, bool fromPortal, long? servicegroupId)
        {
            try
            {
                beginDate = beginDate.StartOfDay();
                endDate = endDate.EndOfDay();

                return _unitOfWork.ExecuteQuery<EpguReportView>(
                ReportEpguStatementByInspectorMoscowQuery(Current.RegionCode, inspectorateCode, beginDate, endDate, handAdd, fromPortal, servicegroupId)).ToList();
            }
            catch (Exception e)
            {
                throw new ApplicationException(ExceptionHelper.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Rows are ordered by ServiceTypeName rather than Code.
        /// </summary>
        public string ReportEpguStatementByTypeMoscowQuery(int? currentRegionCode, int? inspectorateCode, DateTime? beginDate, DateTime? endDate, bool handAdd, bool fromPortal, long? servicegroupId)
        {
            return _unitOfWork.BuildQueryString(
                "SELECT * FROM dbo.fnReportEpguStatementByTypeMoscow ({0}, {1}, {2}, {3}, {4}, {5}, {6}) ORDER BY ServiceTypeName",
                currentRegionCode, inspectorateCode, beginDate, endDate, handAdd, fromPortal, servicegroupId);
        }

        /// <summary>
        /// Executes ReportEpguStatementByTypeMoscowQuery with Current.RegionCode after day-bounding
        /// the dates.
        /// </summary>
        public List<EpguReportView> ReportEpguStatementByTypeMoscow(int? inspectorateCode, DateTime? beginDate, DateTime? endDate, bool handAdd, bool fromPortal, long? servicegroupId)
        {
            try
            {               
                beginDate = beginDate.StartOfDay();
                endDate = endDate.EndOfDay();

                return _unitOfWork.ExecuteQuery<EpguReportView>(
                ReportEpguStatementByTypeMoscowQuery(Current.RegionCode, inspectorateCode, beginDate, endDate, handAdd, fromPortal,servicegroupId)).ToList();
            }
            catch (Exception e)
            {
                throw new ApplicationException(ExceptionHelper.GetCurrentMethodName(), e);
            }
        }


        /// <summary>
        /// Sorts by ServiceTypeName, then OrderNumber, then StatusName, so each service type's
        /// statuses stay together.
        /// </summary>
        public string ReportEpguStatementByStatusMoscowQuery(int? currentRegionCode, int? inspectorateCode, DateTime? beginDate, DateTime? endDate, bool handAdd, bool fromPortal, long? servicegroupId)
        {
            return _unitOfWork.BuildQueryString(
                "SELECT * FROM dbo.fnReportEpguStatementByStatusMoscow ({0}, {1}, {2}, {3}, {4}, {5}, {6}) ORDER BY ServiceTypeName, OrderNumber, StatusName",
                currentRegionCode, inspectorateCode, beginDate, endDate, handAdd, fromPortal, servicegroupId);
        }

        /// <summary>
        /// Unlike the other Moscow reports, rows map to EpguReportStatusView.
        /// </summary>
        public List<EpguReportStatusView> ReportEpguStatementByStatusMoscow(int? inspectorateCode, DateTime? beginDate, DateTime? endDate, bool handAdd, bool fromPortal, long? servicegroupId)
        {
            try
            {
                beginDate = beginDate.StartOfDay();
                endDate = endDate.EndOfDay();

                return _unitOfWork.ExecuteQuery<EpguReportStatusView>(
                ReportEpguStatementByStatusMoscowQuery(Current.RegionCode, inspectorateCode, beginDate, endDate, handAdd, fromPortal, servicegroupId)).ToList();
            }
            catch (Exception e)
            {
                throw new ApplicationException(ExceptionHelper.GetCurrentMethodName(), e);
            }
        }
        

        /// <summary>
        /// Takes an inspectorate Id rather than a code and sends no region; rows are ordered by
        /// ServiceGroup then ServiceCodeName.
        /// </summary>
        public List<EPGUSmevQuestionReportView> ReportEpguSmevQuestion(long? inspectorate_Id, DateTime? beginDate, DateTime? endDate)
        {
            beginDate = beginDate.StartOfDay();
            endDate = endDate.EndOfDay();

            return _unitOfWork.ExecuteQuery<EPGUSmevQuestionReportView>(
                "SELECT * FROM dbo.fnEPGUSmevQuestionReport({0}, {1}, {2}) ORDER BY ServiceGroup, ServiceCodeName",
                inspectorate_Id, beginDate, endDate).ToList();
        }

        public List<EPGUStatementReport76View> ReportEpguStatement76(int? inspectorateCode, DateTime? beginDate, DateTime? endDate)
        {
            beginDate = beginDate.StartOfDay();
            endDate = endDate.EndOfDay();

            // No ORDER BY is given, so row order is whatever the function returns.
            return _unitOfWork.ExecuteQuery<EPGUStatementReport76View>(
                "SELECT * FROM dbo.fnReportEpguStatement76({0}, {1}, {2})",
                inspectorateCode, beginDate, endDate).ToList();
        }

        /// <summary>
        /// Filters by inspectorate Id and the normalised date range, ordering operations by
        /// StatementDate.
        /// </summary>
        public List<EPGUStatementOperation50> ReportOperationStatement50(long? inspectorate_Id, DateTime? beginDate, DateTime? endDate)
        {
            beginDate = beginDate.StartOfDay();
            endDate = endDate.EndOfDay();

            return _unitOfWork.ExecuteQuery<EPGUStatementOperation50>(
                "SELECT * FROM dbo.fnGetOperationEPGUStatementByInspectorate({0}, {1}, {2}) ORDER BY StatementDate",
                inspectorate_Id, beginDate, endDate).ToList();
        }

        #endregion
    }
}
