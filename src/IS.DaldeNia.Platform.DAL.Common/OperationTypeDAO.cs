/*
 * Data access for OperationType runs entirely through AbstractDAO<OperationType>; it adds no
 * queries of its own.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// DAO видов операций
    /// </summary>
    public class OperationTypeDAO : AbstractDAO<OperationType>
    {
        public OperationTypeDAO(UnitOfWorkBase unitOfWork)
            : base(unitOfWork)
        {
        }
    }
}
