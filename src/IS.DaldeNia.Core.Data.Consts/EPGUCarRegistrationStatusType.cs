namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// Состояния заявления на регистрацию ТС в сервисе ПГУ 50
    /// </summary>
    public enum EPGUCarRegistrationStatusType : long
    {
        /// <summary>
        /// Заявление не принято ведомством (удалено)
        /// </summary>
        PguNotMvrId = 4
    }
}
