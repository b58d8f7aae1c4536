using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Группа услуг ЕПГУ
    /// </summary>
    public class EPGUServiceGroup : DomainObject
    {
        public string Name { get; set; }
    }
}
