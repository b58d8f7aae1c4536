using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Сообщение обмена с УСМТ по заявлению ЕПГУ и его ответ
    /// </summary>
    public class USMTInformationMessage : DomainObject
    {
        public string PguId { get; set; }

        public string MessageId { get; set; }

        /// <summary>
        /// Вид запроса: 1 — R01 (учёт ТС), 4 — R04 (удостоверение)
        /// </summary>
        public int? EventType_Id { get; set; }

        /// <summary>
        /// Вид ответа: R01 или R04
        /// </summary>
        public string ResultEventType { get; set; }

        public string ResultText { get; set; }

        /// <summary>
        /// XML ответа
        /// </summary>
        public string ResultXml { get; set; }
    }
}
