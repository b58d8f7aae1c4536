namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// Объект предметной области с первичным ключом — тот же DomainObject под другим именем
    /// </summary>
    public abstract class PkDomainObject : DomainObject
    {
    }
}
