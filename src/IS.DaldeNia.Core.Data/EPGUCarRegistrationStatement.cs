using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ на регистрацию ТС
    /// </summary>
    public class EPGUCarRegistrationStatement : DomainObject, IEPGUStatement, IEPGUStatementWithPerson, IEPGUResponsibleInspector
    {
        public string PguId { get; set; }

        public DateTime? StatementDate { get; set; }

        /// <summary>
        /// Системный номер заявления
        /// </summary>
        public string CustomClaimNumber { get; set; }

        public long? PositiveDecision_Id { get; set; }

        public long? NegativeDecision_Id { get; set; }

        [ForeignKey("EPGUCarRegistrationStatement_Id")]
        public ICollection<EPGUCarRegistrationPayment> EPGUCarRegistrationPayment { get; set; }

        /// <summary>
        /// Внесено вручную, а не поступило с портала
        /// </summary>
        public bool? NotFromPortal { get; set; }

        public long? LastEPGUStatementStatus_Id { get; set; }

        public long? ResponsibleInspector_Id { get; set; }

        [ForeignKey("ResponsibleInspector_Id")]
        public Inspector ResponsibleInspector { get; set; }

        public bool? IsPhysical { get; set; }

        public string PhysicalFirstname { get; set; }

        public string PhysicalSurname { get; set; }

        public int? PhysicalPersonGroup { get; set; }

        public DateTime? PhysicalBirthDate { get; set; }

        public string JuridicalInn { get; set; }

        /// <summary>
        /// Время записи на приём
        /// </summary>
        public DateTime? SlotDatetime { get; set; }

        /// <summary>
        /// Итог проверки по УСМТ: текст#номер сообщения
        /// </summary>
        public string RequestResultUSMT { get; set; }

        /// <summary>
        /// Код итога проверки по УСМТ: 1 — в обработке, 2 — без замечаний, 3 — есть замечания или ошибка
        /// </summary>
        public int? RequestStatusCodeUSMT { get; set; }

        public string AddressOfInspection { get; set; }

        public int? Inspectorate { get; set; }

        /// <summary>
        /// Код услуги заявления
        /// </summary>
        public string ServiceCode { get; set; }
    }
}
