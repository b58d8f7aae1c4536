/*
 * Inspectorate with an optional code and an optional region code, both nullable integers.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Инспекция
    /// </summary>
    public class Inspectorate : DomainObject
    {
        public int? Code { get; set; }

        public int? RegionCode { get; set; }
    }
}
