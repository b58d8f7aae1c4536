namespace IS.DaldeNia.Core.Data.Domain.EPGU
{
    /// <summary>
    /// Состояния слота записи на приём
    /// </summary>
    public static class EPGUSlotsSheduleStatusConst
    {
        public const string Free = "Free";

        public const string Bokked = "Booked";
    }
}
