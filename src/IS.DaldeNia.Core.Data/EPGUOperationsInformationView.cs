/*
 * Plain result object, not a domain object, carrying a vehicle's identifiers with mortgage,
 * constraint and leasing flags plus message and error text.
 */
namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Сведения об операциях с ТС: залог, ограничения, лизинг
    /// </summary>
    public class EPGUOperationsInformationView
    {
        public long? CarId { get; set; }

        public string CurrentPsm { get; set; }

        public string IssuedGrz { get; set; }

        public string Number { get; set; }

        /// <summary>
        /// The flags are plain bool, so an unset flag reads as false.
        /// </summary>
        public bool IsInMortgage { get; set; }

        public bool IsInConstraint { get; set; }

        public bool IsInLeasing { get; set; }

        public string Message { get; set; }

        public string Error { get; set; }
    }
}
