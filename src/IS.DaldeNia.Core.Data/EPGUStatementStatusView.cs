/*
 * Read model of one statement status with the code, reason code and prefix of its type, plus its
 * change date and note.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Состояние заявления ЕПГУ с кодами его типа
    /// </summary>
    public class EPGUStatementStatusView : DomainObject
    {
        public long StatusCode { get; set; }

        public DateTime StatusChangeDate { get; set; }

        public int? Code { get; set; }

        public int? ReasonCode { get; set; }

        public string PrefixCode { get; set; }

        public string Note { get; set; }
    }
}
