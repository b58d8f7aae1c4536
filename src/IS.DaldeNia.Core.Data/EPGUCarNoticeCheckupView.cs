using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// ТС владельца для уведомления о техническом осмотре
    /// </summary>
    public class EPGUCarNoticeCheckupView : DomainObject
    {
        public long PersonNumber { get; set; }

        public string Number { get; set; }

        public DateTime? NextCheckupDate { get; set; }
    }
}
