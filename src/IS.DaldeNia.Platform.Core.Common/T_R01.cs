using System.Xml.Serialization;

namespace IS.DaldeNia.Platform.Core.Common
{
    /// <summary>
    /// Ответ УСМТ R01: учёт ТС в других регионах
    /// </summary>
    [XmlRoot("R01")]
    public class T_R01
    {
        public T_Body_R01 Body { get; set; }
    }

    public class T_Body_R01
    {
        public T_Body_R01RegistrationInformation RegistrationInformation { get; set; }
    }

    public class T_Body_R01RegistrationInformation
    {
        /// <summary>
        /// Регион, где ТС на учёте
        /// </summary>
        public int REGISTRATION_REGION_CODE { get; set; }

        /// <summary>
        /// ТС на учёте (false — снято с учёта)
        /// </summary>
        public bool? REGISTRATION_STATUS { get; set; }
    }
}
