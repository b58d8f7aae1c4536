using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление на выдачу удостоверения, которое можно добавить в экзамен
    /// </summary>
    public class EpguStatementAddExamineeDTO : DomainObject
    {
        public string FullName { get; set; }

        public DateTime? StatementDate { get; set; }

        public string CustomPguId { get; set; }

        public long? RequestStatusCode { get; set; }

        public string ProtocolNumbers { get; set; }

        public bool IsChecked { get; set; }
    }
}
