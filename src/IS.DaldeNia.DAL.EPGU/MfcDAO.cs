/*
 * Data access for MFC entities; all behaviour comes from AbstractDAO.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class MfcDAO : AbstractDAO<MFC>
    {
        public MfcDAO(UnitOfWorkBase context)
            : base(context)
        {
        }
    }
}
