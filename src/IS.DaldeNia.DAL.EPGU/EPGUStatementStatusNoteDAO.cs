/*
 * Replaces the base GetById so a status note loads together with its status type and service type.
 * Single throws if the id is absent.
 */
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
	public class EPGUStatementStatusNoteDAO : AbstractDAO<EPGUStatementStatusNote>
    {
		public EPGUStatementStatusNoteDAO(UnitOfWorkBase context)
			: base(context)
		{
		}

		public override EPGUStatementStatusNote GetById(long id)
		{
			return this.DbSet.Include(x => x.EPGUStatementStatusType).Include(x => x.EPGUServiceType)
				.Single(x => x.Id == id);
		}
    }
}
