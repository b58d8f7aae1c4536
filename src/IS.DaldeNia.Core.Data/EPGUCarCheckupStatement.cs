using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ на технический осмотр
    /// </summary>
    public class EPGUCarCheckupStatement : DomainObject
    {
        public DateTime? StatementDate { get; set; }

        public string CustomClaimNumber { get; set; }
    }
}
