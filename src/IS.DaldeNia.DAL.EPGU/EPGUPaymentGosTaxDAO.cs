using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System.Collections.Generic;
using System.Linq;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// Класс для работы с оплатами по стгу
    /// </summary>
    public class EPGUPaymentGosTaxDAO : AbstractDAO<EPGUPaymentGosTax>
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="context"></param>
        public EPGUPaymentGosTaxDAO(Platform.DAL.Common.UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// Получить по объекту
        /// </summary>
        /// <returns></returns>
        public List<EPGUPaymentGosTax> GetByObject(long id)
        {
            // Loads every payment whose Object_Id equals id in one query; with no match the result
            // is an empty list, never null.
            return DbSetView.Where(x=>x.Object_Id == id).ToList();
        }
    }
}
