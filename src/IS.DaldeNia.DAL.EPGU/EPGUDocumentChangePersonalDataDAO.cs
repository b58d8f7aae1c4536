using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>Слой доступа к данным</summary>
    public class EPGUDocumentChangePersonalDataDAO : AbstractDAO<EPGUDocumentChangePersonalData>
    {
        /// <summary>Конструктор</summary>
        public EPGUDocumentChangePersonalDataDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>Получить данные содержащие документы об изменение персональных данных по объекту. Object_Id из ePGUStatement</summary>
        public List<EPGUDocumentChangePersonalData> GetByObject(long id)
        {
            // Filters on Object_Id, so pass the statement's Object_Id rather than its Id. Several
            // documents may share one object, and all of them are returned.
            return
                DbSetView.Where(x => x.Object_Id == id).ToList();
        }

    }
}
