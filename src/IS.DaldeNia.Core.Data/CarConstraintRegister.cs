/*
 * Holds one vehicle constraint record with its WorkNumber, GrzNumber, make, owner name and a
 * removal date that may be null.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Запись реестра ограничений ТС
    /// </summary>
    public class CarConstraintRegister : DomainObject
    {
        public string WorkNumber { get; set; }

        public string GrzNumber { get; set; }

        public string Mark { get; set; }

        public string OwnerName { get; set; }

        public DateTime? DateRemoval { get; set; }
    }
}
