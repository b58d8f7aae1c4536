using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Письмо заявителю, уже отправленное по заявлению
    /// </summary>
    public class EPGUMail : DomainObject
    {
        public string PguId { get; set; }
    }
}
