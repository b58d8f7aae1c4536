using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;

namespace IS.DaldeNia.Core.Data.Infrastructure.ParamQuery
{
    /// <summary>
    /// Параметры запроса по заявлению ЕПГУ
    /// </summary>
    public class EPGUQueryParam : BaseQueryParam
    {
        /// <summary>
        /// Номер заявления на портале
        /// </summary>
        public string pguid { get; set; }
    }
}
