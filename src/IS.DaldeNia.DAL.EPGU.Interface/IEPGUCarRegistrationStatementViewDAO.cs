/*
 * Declares lookup of one car registration statement view record by numeric id.
 */
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.EPGU.Interface
{
    public interface IEPGUCarRegistrationStatementViewDAO
    {
        EPGUCarRegistrationStatementView GetById(long id);
    }
}
