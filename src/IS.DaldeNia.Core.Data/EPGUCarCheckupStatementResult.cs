using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Результат технического осмотра по заявлению
    /// </summary>
    public class EPGUCarCheckupStatementResult : DomainObject
    {
        public long? EPGUCarCheckupStatement_Id { get; set; }
    }
}
