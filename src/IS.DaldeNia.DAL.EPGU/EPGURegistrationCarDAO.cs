/*
 * Manages the cars listed in a car registration statement and their link to a registration
 * operation. It lists cars by statement, finds cars not yet linked, and sets or clears
 * Operation_Id with direct SQL UPDATE statements.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.DAL.EPGU.Interface;
using System.Data;
using System.Data.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>Слой доступа к данным</summary>
    public class EPGURegistrationCarDAO : AbstractDAO<EPGURegistrationCar>, IEPGURegistrationCarDAO
    {
        /// <summary>Конструктор</summary>
        public EPGURegistrationCarDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        //IEPGURegistrationCarDAO

        public List<EPGURegistrationCar> Get(long id)
        {
            return
                DbSetView.Where(x => x.EPGUCarRegistrationStatement_Id == id).ToList();

        }

        // Обновление связи с операцией
        public void SetOperationId(long id, long operationId)
        {
            // The UPDATE goes straight to the table, with {0} as the car id and {1} as the
            // operation id.
            _unitOfWork.ExecuteCommand("Update EPGURegistrationCarSet SET Operation_Id={1} WHERE Id = {0}", id, operationId);
        }

        // Поиск не заведенной операцией машины
        public List<EPGURegistrationCar> GetIsNotOperation(long id)
        {
            // Cars of the statement whose Operation_Id is still null, meaning no operation has
            // been created for them yet.
            return
                DbSetView.Where(x => x.EPGUCarRegistrationStatement_Id == id && x.Operation_Id == null).ToList();
        }

        // Обнуление ссылки на операцию по регистрации
        public void SetOperationNullAfterDeleteOperation(long operationId)
        {
            // Clears the link on every car that points at the deleted operation, so
            // GetIsNotOperation lists those cars again.
            _unitOfWork.ExecuteCommand("Update EPGURegistrationCarSet SET Operation_Id = NULL WHERE Operation_Id = {0}", operationId);
        }
    }
}
