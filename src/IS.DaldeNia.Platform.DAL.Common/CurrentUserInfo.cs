namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Сведения о текущем пользователе
    /// </summary>
    public static class CurrentUserInfo
    {
        /// <summary>
        /// Текущий пользователь: тот же Current под другим именем
        /// </summary>
        public class Current : Common.Current
        {
        }
    }
}
