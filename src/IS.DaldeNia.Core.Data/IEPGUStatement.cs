using System;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ любой группы услуг с заявителем — физическим или юридическим лицом
    /// </summary>
    public interface IEPGUStatement
    {
        bool? IsPhysical { get; }

        string PhysicalFirstname { get; }

        string PhysicalSurname { get; }

        /// <summary>
        /// Вид физического лица (PhysicalPersonTypeConsts)
        /// </summary>
        int? PhysicalPersonGroup { get; }

        DateTime? PhysicalBirthDate { get; }

        string JuridicalInn { get; }
    }
}
