using System;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// DAO, обеспечивающий чтение данных по актам осмотра полученных с ЕПГУ
    /// </summary>
    public class EPGUVerificationActDAO : AbstractDAO<EPGUVerificationAct>,Interface.IEPGUVerificationActDAO
    {
        public EPGUVerificationActDAO(UnitOfWorkBase context) : base(context)
        {
        }

        #region Protected properties
        /// <summary>
        /// Сообщение при ошибках, связанных с неверными настройками
        /// </summary>
        protected string errorMassage
        {
            get
            {
                return "Ошибка получения данных по акту осмотра в регионе:";
            }
        }
        /// <summary>
        /// Акты осмотра с подгруженными данными машины
        /// </summary>
        protected override IQueryable<EPGUVerificationAct> DbSetView
        {
            get
            {
                // Include loads each act's car with it, so filters and callers can read
                // EPGURegistrationCar from DbSetView.
                return DbSet.Include(x=>x.EPGURegistrationCar);
            }
        }
        #endregion
        /// <summary>
        /// получить акт по id машины, данные которой ввел пользователь
        /// </summary>
        /// <param name="carId">id машины, по которому ищется акт</param>
        /// <returns></returns>
        public EPGUVerificationAct GetByCarId(long carId)
        {
            try
            {
                // Returns null when no act references the car. SingleOrDefault throws if more than
                // one act references it, and that exception is rethrown wrapped.
                return DbSetView.Where(x => x.EPGURegistrationCar.Id == carId).SingleOrDefault();
            }
            catch (Exception ex)
            {
                // The caught exception is kept as InnerException under the fixed errorMassage
                // text.
                throw new Exception(errorMassage, ex);
            }
        }
                
    }
}
