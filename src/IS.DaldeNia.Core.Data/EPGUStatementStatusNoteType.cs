using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Тип причины отказа для типа услуги
    /// </summary>
    public class EPGUStatementStatusNoteType : DomainObject
    {
        public long? EPGUServiceType_Id { get; set; }
    }
}
