/*
 * ЕПГУ technical estimation statement implementing IEPGUStatement. It has fields for a physical
 * applicant, an INN for a legal one, and the booked slot time.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ на техническую экспертизу
    /// </summary>
    public class EPGUTechnicalEstimation : DomainObject, IEPGUStatement
    {
        public string PguId { get; set; }

        public bool? IsPhysical { get; set; }

        public string PhysicalFirstname { get; set; }

        public string PhysicalSurname { get; set; }

        /// <summary>
        /// Holds a PhysicalPersonTypeConsts value, as the interface describes.
        /// </summary>
        public int? PhysicalPersonGroup { get; set; }

        public DateTime? PhysicalBirthDate { get; set; }

        public string JuridicalInn { get; set; }

        /// <summary>
        /// Время записи на приём
        /// </summary>
        public DateTime? SlotDatetime { get; set; }
    }
}
