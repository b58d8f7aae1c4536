/*
 * Reads car-checkup payment records through the view set of the base DAO.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;
using System.Collections.Generic;
using System.Linq;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUCarCheckupPaymentDAO : AbstractDAO<EPGUCarCheckupPayment>
    {
        public EPGUCarCheckupPaymentDAO(UnitOfWorkBase context) : base(context)
        {
            
        }

        /// <summary>
        /// The id is matched against EPGUCarCheckupStatement_Id, so this returns every payment of
        /// one statement, or an empty list when there are none.
        /// </summary>
        public List<EPGUCarCheckupPayment> Get(long id)
        {
            return DbSetView.Where(x=>x.EPGUCarCheckupStatement_Id == id).ToList();
        }
    }
}
