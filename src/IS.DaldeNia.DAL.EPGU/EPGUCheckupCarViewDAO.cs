/*
 * Reads rows of the vwEPGUCheckupCar view with raw SQL through the unit of work, either one row by
 * id or several rows from a comma-separated id string. Both methods wrap any failure in an
 * Exception with a Russian message and keep the original as its inner exception.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.DAL.Common;
using System.Data;
using System.Data.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>Слой доступа к данным</summary>
    public class EPGUCheckupCarViewDAO : AbstractDAO<EPGUCheckupCarView>
    {
        /// <summary>Конструктор</summary>
        public EPGUCheckupCarViewDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>Получить данные по ТС в заявлении</summary>
        public EPGUCheckupCarView GetCheckupCar(long ePGUCheckupCar_Id)
        {
            try
            {
                // The id is passed through the {0} placeholder of ExecuteQuery, not joined into
                // the SQL text; when no row matches, the result is null.
                return _unitOfWork.ExecuteQuery<EPGUCheckupCarView>(
                    "SELECT * FROM vwEPGUCheckupCar " +
                    "WHERE Id = {0}", ePGUCheckupCar_Id).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при получении машины в заявление ТО(GetCheckupCar).", ex);
            }
        }

        /// <summary>Получить данные по ТС в заявлении</summary>
        public List<EPGUCheckupCarView> GetCheckupCars(string ePGUCheckupCarIds)
        {
            try
            {
                // Each piece is trimmed and blanks are dropped, then it is parsed as a long and
                // printed again, so only numbers reach the SQL text. A non-numeric piece makes
                // long.Parse throw, and the catch wraps it. Example: " 5, ,12" becomes "5,12".
                // Null or empty input becomes "NULL", and IN (NULL) matches no rows.
                var safeIds = string.Join(",", (ePGUCheckupCarIds ?? string.Empty).Split(',')
                    .Select(s => s.Trim())
                    .Where(s => s.Length > 0)
                    .Select(s => long.Parse(s).ToString(CultureInfo.InvariantCulture)).DefaultIfEmpty("NULL"));

                return _unitOfWork.ExecuteQuery<EPGUCheckupCarView>(
                    "SELECT * FROM vwEPGUCheckupCar " +
                    "WHERE Id in (" + safeIds + ")").ToList();
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при получении машин в заявление ТО(GetCheckupCar).", ex);
            }
        }
    }
}
