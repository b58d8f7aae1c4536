/*
 * Read model pairing a statement's portal number and date with the id of its responsible
 * inspector.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ответственного инспектора
    /// </summary>
    public class EPGUStatementByResponsibleView : DomainObject
    {
        public long? ResponsibleInspector_Id { get; set; }

        public string PguId { get; set; }

        public DateTime? StatementDate { get; set; }
    }
}
