/*
 * Reads EPGUCarRegistrationPayment records through AbstractDAO and adds one lookup that returns
 * all payments attached to a car registration statement.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUCarRegistrationPaymentDAO : AbstractDAO<EPGUCarRegistrationPayment>
    {
        public EPGUCarRegistrationPaymentDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// The id is matched against EPGUCarRegistrationStatement_Id; when nothing matches, the
        /// result is an empty list.
        /// </summary>
        public List<EPGUCarRegistrationPayment> Get(long id)
        {
            return
                DbSetView.Where(x => x.EPGUCarRegistrationStatement_Id == id).ToList();
        }
    }
}
