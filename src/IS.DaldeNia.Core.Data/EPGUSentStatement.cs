using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Отправка заявления, внесённого вручную, на портал
    /// </summary>
    public class EPGUSentStatement : DomainObject
    {
        public long? Statement_Id { get; set; }

        public long? EPGUServiceGroup_Id { get; set; }

        public long? LastEPGUStatementStatus_Id { get; set; }

        /// <summary>
        /// Состояние отправки (StatementSendStatusConsts)
        /// </summary>
        public string SendStatus { get; set; }

        public long? SMEVQuestion_Id { get; set; }

        public DateTime? CreateDate { get; set; }
    }
}
