using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Документ о смене личных данных заявителя
    /// </summary>
    public class EPGUDocumentChangePersonalData : DomainObject
    {
        /// <summary>
        /// Заявление
        /// </summary>
        public long Object_Id { get; set; }

        public DateTime? IssueDate { get; set; }
    }
}
