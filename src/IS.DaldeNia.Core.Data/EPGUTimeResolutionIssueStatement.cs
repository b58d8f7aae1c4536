using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ на выдачу временного разрешения
    /// </summary>
    public class EPGUTimeResolutionIssueStatement : DomainObject
    {
        public string PguId { get; set; }
    }
}
