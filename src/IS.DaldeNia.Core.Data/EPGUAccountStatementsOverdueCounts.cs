namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Число просроченных заявлений личного кабинета и заявлений со сроком сегодня и завтра
    /// </summary>
    public class EPGUAccountStatementsOverdueCounts
    {
        public int? Overdue { get; set; }

        public int? DeadlineToday { get; set; }

        public int? DeadlineTomarrow { get; set; }
    }
}
