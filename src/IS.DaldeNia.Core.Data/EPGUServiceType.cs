/*
 * Describes one ЕПГУ service type by name, service code and region code. It has optional links to
 * a service group and to a paid action type, each exposed as both a key and a navigation property.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Тип услуги ЕПГУ
    /// </summary>
    public class EPGUServiceType : DomainObject
    {
        public string Name { get; set; }

        public string ServiceCode { get; set; }

        public int RegionCode { get; set; }

        /// <summary>
        /// Группа услуг
        /// </summary>
        public long? ServiceGroup { get; set; }

        /// <summary>
        /// The foreign key here is the ServiceGroup property, whose name does not end in _Id.
        /// </summary>
        [ForeignKey("ServiceGroup")]
        public EPGUServiceGroup EPGUServiceGroup { get; set; }

        public long? PaidActionType_Id { get; set; }

        [ForeignKey("PaidActionType_Id")]
        public PaidActionType PaidActionType { get; set; }

        /// <summary>
        /// Плата взимается автоматически
        /// </summary>
        public bool? IsAutoCharge { get; set; }

        public string ShortDescription { get; set; }
    }
}
