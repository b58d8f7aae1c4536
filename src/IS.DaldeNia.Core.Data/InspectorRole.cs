using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Роль инспектора, своя или переданная ему другим инспектором
    /// </summary>
    public class InspectorRole : DomainObject
    {
        public long Inspector_Id { get; set; }

        public long? Role_Id { get; set; }

        [ForeignKey("Role_Id")]
        public Role Role { get; set; }

        /// <summary>
        /// Инспектор, передавший роль; пусто — своя роль
        /// </summary>
        public long? DelegatedBy_Id { get; set; }
    }
}
