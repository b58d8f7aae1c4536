using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Документ на агрегат в заявлении на регистрацию ТС
    /// </summary>
    public class EPGUAggregateDocument : DomainObject
    {
        public long? EPGUCarRegistrationStatement_Id { get; set; }

        public long? AggregateType_Id { get; set; }

        [ForeignKey("AggregateType_Id")]
        public AggregateType AggregateType { get; set; }
    }
}
