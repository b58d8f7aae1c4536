/*
 * Loads one EPGURegistrationCarView by raw SQL that adds display columns computed in the database:
 * formatted PSM and SVR series-number strings, an operation status text and a summary of any
 * verification act. Failures are rethrown with errorMassage as the message.
 */
using System;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.DAL.Common;
using System.Data.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>Слой доступа к данных</summary>
    public class EPGURegistrationCarViewDAO : AbstractDAO<EPGURegistrationCarView>
    {
        /// <summary>Конструктор</summary>
        public EPGURegistrationCarViewDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>Сообщение при ошибке</summary>
        protected string errorMassage
        {
            get
            {
                // Message used by GetRegistrationCar when it wraps a failure.
                return "Ошибка получения данных по ТС для заявления:";
            }
        }

        /// <summary>Получить данные по ТС в заявлении</summary>
        public EPGURegistrationCarView GetRegistrationCar(long ePGURegistrationCar_Id)
        {
            try
            {
                // Numbers are zero-padded to six characters after the series and a space, so
                // series "AB" with number 42 gives "AB 000042". RegistrationResult says the
                // operation was performed only when Operation_Id exists in OperationSet with
                // EPGUStatement_Id equal to the statement's PguId. The LEFT JOIN keeps cars
                // without a verification act and leaves the act info null.
                return
                    _unitOfWork.ExecuteQuery<EPGURegistrationCarView>(
                    "SELECT mcs.*, " +
                    "PsmSerie + ' ' + SUBSTRING('000000', 1, 6 - LEN(SUBSTRING(CAST(PsmNumber AS VARCHAR), 1, 6))) + CAST(PsmNumber AS VARCHAR) AS PsmSerieNumber, " +
                    "SvrSerie + ' ' + SUBSTRING('000000', 1, 6 - LEN(SUBSTRING(CAST(SvrNumber AS VARCHAR), 1, 6))) + CAST(SvrNumber AS VARCHAR) AS SvrSerieNumber, " +
                    "CAST(CASE WHEN ((Select MAX(oper.Id) from OperationSet oper where oper.Id = mcs.Operation_Id" +
                    " AND oper.EPGUStatement_Id=(Select PguId from EPGUCarRegistrationStatementSet Where Id=mcs.EPGUCarRegistrationStatement_Id)) is not null) THEN " +
                    "'Операция проведена' ELSE 'Операция не проводилась' END as varchar(1000)) AS RegistrationResult, " +
                    "va.Id AS EPGUVerificationAct_Id, CASE WHEN va.Id IS NOT NULL THEN " +
                    "'Номер: ' + va.ActNumber + '; Выдан: ' + va.ActIssued + '; Дата выдачи: ' +  " +
                    "CONVERT(varchar, va.ActIssuedDate, 104) + ' г.' ELSE NULL END AS EPGUVerificationActInfo " +
                    "FROM EPGURegistrationCarSet mcs " +
                    "LEFT JOIN EPGUVerificationActSet va ON va.EPGURegistrationCar_Id  = mcs.Id " +
                    "WHERE mcs.Id=" + ePGURegistrationCar_Id).FirstOrDefault();
            }
            catch (Exception ex)
            {
                // The caught exception is kept as the inner exception.
                throw new Exception(errorMassage, ex);
            }
        }
    }
}
