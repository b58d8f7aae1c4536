using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Инспектор, которого можно назначить ответственным
    /// </summary>
    public class ResponsibleInspectorView : DomainObject
    {
        public string Name { get; set; }

        public long? Inspectorate_Id { get; set; }
    }
}
