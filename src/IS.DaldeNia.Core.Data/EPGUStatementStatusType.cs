/*
 * Status type of an ЕПГУ statement: name, code, reason code, prefix and order number, with an
 * optional link to a service type.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Тип состояния заявления ЕПГУ
    /// </summary>
    public class EPGUStatementStatusType : DomainObject
    {
        public string Name { get; set; }

        public int? Code { get; set; }

        public int? ReasonCode { get; set; }

        public string PrefixCode { get; set; }

        public bool? IsNewModel { get; set; }

        public long? EPGUServiceType_Id { get; set; }

        public int? OrderNumber { get; set; }
    }
}
