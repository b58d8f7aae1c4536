using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Инспектор
    /// </summary>
    public class Inspector : DomainObject
    {
        public string FullName { get; set; }

        public long? Inspectorate_Id { get; set; }

        [ForeignKey("Inspectorate_Id")]
        public Inspectorate Inspectorate { get; set; }

        [ForeignKey("Inspector_Id")]
        public ICollection<InspectorRole> InspectorRole { get; set; }
    }
}
