/*
 * Reads office-work records from EPGUOfficeWorkSet in three ways: by inspectorate through raw SQL,
 * as an existence check on an inspectorate and unit number pair, and as a full list with the
 * inspectorate reference blanked.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// DAO, реализующий доступ к данным сущности "Осмотры по ЕПГУ"
    /// </summary>
    public class EPGUOfficeWorkDAO : AbstractDAO<EPGUOfficeWork>
    {
        #region Public constructor

        /// <summary>
        /// Инициализирует класс DAO
        /// </summary>
        /// <param name="context">Unit of work</param>
        public EPGUOfficeWorkDAO(UnitOfWorkBase context) : base(context)
        { }

        #endregion

        #region Public methods

        public List<EPGUOfficeWork> GetByInspectorateId(long inspectorate_Id)
        {
            // The id is a long, so it is concatenated straight into the SQL text.
            return this._unitOfWork.ExecuteQuery<EPGUOfficeWork>("SELECT * FROM EPGUOfficeWorkSet WHERE Inspectorate_Id=" + inspectorate_Id).ToList();
        }

        /// <summary>
        /// Returns true when at least one row in DbSetView has both the given inspectorate id and
        /// exactly this unit number.
        /// </summary>
        public bool CheckBundlesInspectorateAndUnitNumber(long inspectorate_Id, string unitNumber)
        {
            return DbSetView.Any(x => x.Inspectorate_Id == inspectorate_Id && x.UnitNumber == unitNumber);
        }

        #endregion

        public List<EPGUOfficeWork> GetAllWithotInspectorate()
        {
             var list= this._unitOfWork.DbSet<EPGUOfficeWork>().ToList();
            // Every loaded record has its Inspectorate navigation set to null before it is
            // returned; the rest of each record is left unchanged.
            list.ForEach(x => x.Inspectorate = null);
            return list;
        }

    }
}
