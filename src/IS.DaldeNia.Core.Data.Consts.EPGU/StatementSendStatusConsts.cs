namespace IS.DaldeNia.Core.Data.Consts.EPGU
{
    /// <summary>
    /// Состояния отправки заявления на портал
    /// </summary>
    public static class StatementSendStatusConsts
    {
        /// <summary>
        /// Отправка не удалась: заявление отправляется снова
        /// </summary>
        public static readonly string[] ResendList = { "ERROR", "REJECTED" };

        /// <summary>
        /// Заявление принято порталом: отправляется снова, когда сменилось его состояние
        /// </summary>
        public static readonly string[] AcceptList = { "SENT", "ACCEPTED" };
    }
}
