/*
 * Inspector entity: full name, administrator flag, an optional inspectorate and role assignments,
 * linked through the foreign keys below.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// Инспектор
    /// </summary>
    public class Inspector : DomainObject
    {
        public string FullName { get; set; }

        public bool IsAdministrator { get; set; }

        /// <summary>
        /// Nullable, so an inspector may belong to no inspectorate.
        /// </summary>
        public long? Inspectorate_Id { get; set; }

        [ForeignKey("Inspectorate_Id")]
        public Inspectorate Inspectorate { get; set; }

        /// <summary>
        /// The key names the Inspector_Id column on InspectorRole rows.
        /// </summary>
        [ForeignKey("Inspector_Id")]
        public ICollection<InspectorRole> InspectorRole { get; set; }
    }
}
