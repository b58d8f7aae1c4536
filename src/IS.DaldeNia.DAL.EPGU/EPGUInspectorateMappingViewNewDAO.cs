/*
 * Exposes the vwEPGUInspectorateMapping view through AbstractViewDAO, which builds its queries
 * from the base SELECT supplied here.
 */
using System.Data.Entity;
using System.Linq.Expressions;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common.DAL.Abstract;
using System.Data.Common;
using IS.DaldeNia.Core.Data.Domain.EPGU.Views;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUInspectorateMappingViewNewDAO : AbstractViewDAO<EPGUInspectorateMappingView>
    {
        public EPGUInspectorateMappingViewNewDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <exclude />
        protected override string GetMainQueryString(BaseQueryParam param)
        {
            // param is not read, so every call gets the same SELECT of all view columns with no
            // filter.
            return @"SELECT * FROM [dbo].[vwEPGUInspectorateMapping]";
        }     
    }
}
