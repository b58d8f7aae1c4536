using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ на выдачу удостоверения тракториста-машиниста
    /// </summary>
    public class EPGUCertificateIssueStatement : DomainObject, IEPGUStatement, IEPGUStatementWithPerson, IEPGUResponsibleInspector
    {
        public string PguId { get; set; }

        public DateTime? StatementDate { get; set; }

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

        /// <summary>
        /// Код услуги заявления
        /// </summary>
        public string ServiceCode { get; set; }

        /// <summary>
        /// Итог запроса о лишениях в МВД: текст#номер запроса
        /// </summary>
        public string RequestResultDeprivation { get; set; }

        public byte? RequestStatusCodeDeprivation { get; set; }

        /// <summary>
        /// Экзамены по категориям, которые сдаёт заявитель
        /// </summary>
        public bool? TheoryAI { get; set; }

        public bool? PracticeAI { get; set; }

        public bool? TheoryAII { get; set; }

        public bool? PracticeAII { get; set; }

        public bool? TheoryAIII { get; set; }

        public bool? PracticeAIII { get; set; }

        public bool? TheoryAIV { get; set; }

        public bool? PracticeAIV { get; set; }

        public bool? TheoryBOperationOfCar { get; set; }

        public bool? TheoryBSafeExploitation { get; set; }

        public bool? PracticeB { get; set; }

        public bool? TheoryCOperationOfCar { get; set; }

        public bool? TheoryCSafeExploitation { get; set; }

        public bool? PracticeC { get; set; }

        public bool? TheoryDOperationOfCar { get; set; }

        public bool? TheoryDSafeExploitation { get; set; }

        public bool? PracticeD { get; set; }

        public bool? TheoryEOperationOfCar { get; set; }

        public bool? TheoryESafeExploitation { get; set; }

        public bool? PracticeE { get; set; }

        public bool? TheoryFOperationOfCar { get; set; }

        public bool? TheoryFSafeExploitation { get; set; }

        public bool? PracticeF { get; set; }

        /// <summary>
        /// Системный номер заявления
        /// </summary>
        public string CustomClaimNumber { get; set; }

        public long? PositiveDecision_Id { get; set; }

        public long? NegativeDecision_Id { get; set; }

        [ForeignKey("EPGUCertificateIssueStatement_Id")]
        public ICollection<EPGUCertificateIssuePayment> EPGUCertificateIssuePayment { get; set; }

        [ForeignKey("EPGUCertificateIssueStatement_Id")]
        public ICollection<EPGUEducationDocument> EPGUEducationDocument { get; set; }
    }
}
