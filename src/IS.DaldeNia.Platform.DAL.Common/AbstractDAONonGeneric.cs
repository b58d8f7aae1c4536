namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Базовый DAO запросов, не привязанных к одной сущности
    /// </summary>
    public abstract class AbstractDAO
    {
        protected readonly UnitOfWorkBase _unitOfWork;

        protected AbstractDAO(UnitOfWorkBase unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }
    }
}
