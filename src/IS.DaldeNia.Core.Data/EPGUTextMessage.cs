/*
 * One ЕПГУ personal-account message tied to a statement by PguId, with direction, text, date,
 * sending status and an optional SmevQuestion_Id link.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Сообщение личного кабинета ЕПГУ
    /// </summary>
    public class EPGUTextMessage : DomainObject
    {
        public string PguId { get; set; }

        /// <summary>
        /// Исходящее сообщение
        /// </summary>
        public bool IsOutMessage { get; set; }

        public string MessageText { get; set; }

        public DateTime MessageDate { get; set; }

        public string SendStatus { get; set; }

        public long? SmevQuestion_Id { get; set; }
    }
}
