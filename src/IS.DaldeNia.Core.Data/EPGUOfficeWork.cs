/*
 * Binds a unit number to an inspectorate, exposing both the key and the navigation property for
 * that link.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Привязка номера подразделения к инспекции
    /// </summary>
    public class EPGUOfficeWork : DomainObject
    {
        public long Inspectorate_Id { get; set; }

        /// <summary>
        /// The ForeignKey attribute ties this navigation to Inspectorate_Id, so both describe one
        /// link.
        /// </summary>
        [ForeignKey("Inspectorate_Id")]
        public Inspectorate Inspectorate { get; set; }

        public string UnitNumber { get; set; }
    }
}
