/*
 * Reads EPGUAttractionDocument records through AbstractDAO and adds one lookup that returns all
 * documents belonging to one attraction statement.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUAttractionDocumentDAO : AbstractDAO<EPGUAttractionDocument>
    {
        public EPGUAttractionDocumentDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// The id is a statement id, matched against EPGUAttractionStatement_Id; when nothing
        /// matches, the result is an empty list.
        /// </summary>
        public List<EPGUAttractionDocument> Get(long id)
        {
            return
                DbSetView.Where(x => x.EPGUAttractionStatement_Id == id).ToList();
        }
    }
}
