using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// ТС заявления на регистрацию с номерами ПСМ, СВР, итогом регистрации и актом осмотра
    /// </summary>
    public class EPGURegistrationCarView : DomainObject
    {
        public string PsmSerieNumber { get; set; }

        public string SvrSerieNumber { get; set; }

        public string RegistrationResult { get; set; }

        public long? EPGUVerificationAct_Id { get; set; }

        public string EPGUVerificationActInfo { get; set; }
    }
}
