/*
 * Stores and reads EPGUIssueBlankToManufacturerPSM rows that belong to a blank-issue statement.
 * ChangeOrAdd inserts or updates one row and saves at once, and Get lists a statement's rows.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUIssueBlankToManufacturerPSMDAO : AbstractDAO<EPGUIssueBlankToManufacturerPSM>
    {

        private UnitOfWorkBase _context;
        
        public EPGUIssueBlankToManufacturerPSMDAO(UnitOfWorkBase context)
            : base(context)
        {
            _context = context;
        }
        /// <summary>Добавить или обновит одну сущность</summary>
        public void ChangeOrAdd(EPGUIssueBlankToManufacturerPSM item)
        {
            // Id 0 marks a new entity. Otherwise the stored row is loaded and only Serie, Number
            // and Notation are copied; if no row has that Id, up is null and the first assignment
            // throws.
            if (item.Id == 0)
                DbSet.Add(item);
            else
            {
                var up = DbSet.Where(x => x.Id == item.Id).FirstOrDefault();
                up.Serie = item.Serie;
                up.Number = item.Number;
                up.Notation = item.Notation;
            }
            // Saves on the shared context immediately, so each call is a separate save.
            _context.SaveChanges();
        }

        /// <summary>
        /// The id is the parent statement's id, matched against EPGUIssueBlankToManufacturerId.
        /// </summary>
        public List<EPGUIssueBlankToManufacturerPSM> Get(long id)
        {
            return
                DbSetView.Where(x => x.EPGUIssueBlankToManufacturerId == id).ToList();
        }
    }
}
