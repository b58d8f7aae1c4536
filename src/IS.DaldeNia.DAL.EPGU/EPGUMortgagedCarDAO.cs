/*
 * Reads the mortgaged cars attached to one mortgage statement, either by raw SQL sorted by CarName
 * into a non-generic IList, or as a typed list filtered through DbSetView with no ordering.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System.Data;
using System.Data.Entity;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUMortgagedCarDAO : AbstractDAO<EPGUMortgagedCar>
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="context"></param>
        public EPGUMortgagedCarDAO(UnitOfWorkBase context)
            : base(context)
        { 
        }

        public IList GetMortgagedCars(long operation_Id)
        {
            // operation_Id is matched against EPGUMortgageStatement_Id, so callers pass the
            // mortgage statement's id here.
            return _unitOfWork.ExecuteQuery<EPGUMortgagedCar>("SELECT * FROM EPGUMortgagedCarSet mcs WHERE mcs.EPGUMortgageStatement_Id=" + operation_Id.ToString() + " ORDER BY mcs.CarName").ToList();
        }

        public List<EPGUMortgagedCar> Get(long id)
        {
            return DbSetView.Where(x => x.EPGUMortgageStatement_Id == id).ToList();
        }
    }
}
