/*
 * Stores one ПСМ entry of a statement for issuing blanks to a manufacturer, as a persistent domain
 * object.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// ПСМ заявления на выдачу бланков изготовителю
    /// </summary>
    public class EPGUIssueBlankToManufacturerPSM : DomainObject
    {
        /// <summary>
        /// Not nullable, so every entry carries the id of its statement.
        /// </summary>
        public long EPGUIssueBlankToManufacturerId { get; set; }

        public string Code { get; set; }

        public string Serie { get; set; }

        public string Number { get; set; }

        public string Notation { get; set; }
    }
}
