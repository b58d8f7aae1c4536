/*
 * XML serializer classes for an R04 reply: the R04 root holds Body, which holds
 * CertificateInformation with a disqualification flag and one flag per category.
 */
using System.Xml.Serialization;

namespace IS.DaldeNia.Platform.Core.Common
{
    /// <summary>
    /// Ответ УСМТ R04: удостоверения и лишения заявителя
    /// </summary>
    [XmlRoot("R04")]
    public class T_R04
    {
        /// <summary>
        /// Null when the reply has no Body element.
        /// </summary>
        public T_Body_R04 Body { get; set; }
    }

    public class T_Body_R04
    {
        public T_Body_R04CertificateInformation CertificateInformation { get; set; }
    }

    public class T_Body_R04CertificateInformation
    {
        /// <summary>
        /// Есть действующее лишение права управления
        /// </summary>
        public bool IS_DISQUALIFIED { get; set; }

        /// <summary>
        /// The category flags are non-nullable bools, so an absent element reads as false.
        /// </summary>
        public bool IS_CATEGORY_A1 { get; set; }

        public bool IS_CATEGORY_A2 { get; set; }

        public bool IS_CATEGORY_A3 { get; set; }

        public bool IS_CATEGORY_A4 { get; set; }

        public bool IS_CATEGORY_B { get; set; }

        public bool IS_CATEGORY_C { get; set; }

        public bool IS_CATEGORY_D { get; set; }

        public bool IS_CATEGORY_E { get; set; }

        public bool IS_CATEGORY_F { get; set; }
    }
}
