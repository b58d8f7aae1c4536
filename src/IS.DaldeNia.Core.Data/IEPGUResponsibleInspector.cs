using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление личного кабинета с ответственным инспектором
    /// </summary>
    public interface IEPGUResponsibleInspector
    {
        long? ResponsibleInspector_Id { get; set; }

        Inspector ResponsibleInspector { get; set; }
    }
}
