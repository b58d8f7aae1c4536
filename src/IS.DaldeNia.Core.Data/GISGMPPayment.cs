/*
 * ГИС ГМП payment optionally linked to a person through Person_Id and the matching navigation
 * property.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Платёж ГИС ГМП
    /// </summary>
    public class GISGMPPayment : DomainObject
    {
        public long? Person_Id { get; set; }

        [ForeignKey("Person_Id")]
        public Person Person { get; set; }
    }
}
