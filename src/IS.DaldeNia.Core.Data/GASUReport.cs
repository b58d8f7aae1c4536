/*
 * Persistent ГАСУ report record holding a message id and a non-nullable creation date.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Отчёт ГАСУ
    /// </summary>
    public class GASUReport : DomainObject
    {
        public string MessageId { get; set; }

        public DateTime CreateDate { get; set; }
    }
}
