/*
 * Keeps one last-notice timestamp per person for prevention notices, either updating it or
 * inserting it, and saves in the same call.
 */
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;
using System;

namespace IS.DaldeNia.DAL.EPGU
{
    public class PreventionNoticeDAO : AbstractDAO<PreventionNotice>, IPreventionNoticeDAO
    {
        public PreventionNoticeDAO(UnitOfWorkBase context) : base(context)
        {
        }

        public void AddOrUpdateLastNoticeDatetime(long person_Id) 
        {
            // If several rows exist for the person, only the first is updated.
            var notice = DbSet.Where(x => x.Person_Id == person_Id).FirstOrDefault();
            if (notice != null)
            {
                notice.LastNoticeDatetime = DateTime.Now;
            }
            else 
            {
                var newNotice = new PreventionNotice()
                {
                    Person_Id = person_Id,
                    LastNoticeDatetime = DateTime.Now
                };
                _unitOfWork.DbSet<PreventionNotice>().Add(newNotice);
            }

            // Saves on both the update path and the insert path.
            _unitOfWork.SaveChanges();
        }
    }
}
