using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// ТС заявления на регистрацию
    /// </summary>
    public class EPGURegistrationCar : DomainObject
    {
        public long? EPGUCarRegistrationStatement_Id { get; set; }

        /// <summary>
        /// Проведённая по ТС операция регистрации
        /// </summary>
        public long? Operation_Id { get; set; }

        public string Code { get; set; }
    }
}
