/*
 * Looks up service types by region, service code and group. GetByGroupAndRegion loads the rows for
 * the given group and region, then passes them to the static ProcessingFromGroupNumberRequest.
 * That method leaves the list untouched unless Current.RegionCode is 76; otherwise it keeps or
 * drops entries by their ServiceCode. GetByServiceGroup lists the distinct group numbers that a
 * region has.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System.Data.Entity;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUServiceTypeDAO : AbstractDAO<EPGUServiceType>
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="context"></param>
        public EPGUServiceTypeDAO(UnitOfWorkBase context)
            : base(context)
        { }

        /// <summary>
        /// Получить типы услуг по региону (RegionCode)
        /// </summary>
        /// <param name="regionCode"></param>
        /// <returns></returns>
        public List<EPGUServiceType> GetByRegion(int regionCode)
        {
            // Both navigation properties are loaded along with the rows, so callers can read
            // EPGUServiceGroup and PaidActionType from the returned items.
            return DbSet.Where(x => x.RegionCode == regionCode).Include(x => x.EPGUServiceGroup).Include(x => x.PaidActionType).ToList();
        }

        /// <summary>
        /// Проверка наличия типов услуг по region коду
        /// </summary>
        /// <param name="regionCode"></param>
        /// <returns></returns>
        public bool AnyRecordByRegionCode(int regionCode)
        {
            // Returns true as soon as any row carries the region code.
            return DbSet.Any(x => x.RegionCode == regionCode);
        }

        /// <summary>
        /// Получить список EPGUServiceType по номер группы и регион коду
        /// </summary>
        /// <param name="groupNumber"></param>
        /// <param name="regionCode"></param>
        /// <returns></returns>
        public List<EPGUServiceType> GetByGroupAndRegion(long groupNumber, int regionCode)
        {
            // The database filter uses the regionCode argument, but the later filter depends on
            // Current.RegionCode, so the two regions can differ.
            return ProcessingFromGroupNumberRequest((from t in DbSet where t.ServiceGroup == groupNumber && t.RegionCode == regionCode select t).ToList(), groupNumber);
        }

        /// <summary>
        /// Получить список услуг ЕПГУ соответсвующий коду региона
        /// </summary>
        /// <param name="regionCode">Код региона</param>
        /// <returns></returns>
        public List<EPGUServiceType> GetAllByRegionCode(int regionCode)
        {
            return (from t in DbSet where t.RegionCode == regionCode select t).ToList();
        }

        /// <summary>
        /// Обработка
        /// </summary>
        /// <param name="list"></param>
        /// <param name="groupNumber">Номер группы</param>
        /// <returns></returns>
        public static List<EPGUServiceType> ProcessingFromGroupNumberRequest(List<EPGUServiceType> list, long groupNumber)
        {
            // The filter applies only when the current region equals 76. For any other region the
            // input list instance is returned unchanged.
            var currentRegion = Current.RegionCode;
            if (currentRegion == 76)
            {
                var retList = new List<EPGUServiceType>();
                foreach (var epguServiceType in list)
                {
                    // Groups 1, 2, 4 and 6 use a whitelist of eleven service codes, and every
                    // other group uses a blacklist of six. Both branches keep the input order.
                    // Example: with group 2, CarDeregistration is kept and any unlisted code is
                    // dropped; with group 3, CarDeregistration is kept but CarCheckup is dropped.
                    if (groupNumber == 1 || groupNumber == 2 || groupNumber == 4 || groupNumber == 6)
                    {
                        if (epguServiceType.ServiceCode == "CarCheckup" ||
                            epguServiceType.ServiceCode == "CarRegistrationMain" ||
                            epguServiceType.ServiceCode == "CarRegistrationDuplicate" ||
                            epguServiceType.ServiceCode == "CarDeregistration" ||
                            epguServiceType.ServiceCode == "CertificateIssueChange" ||
                            epguServiceType.ServiceCode == "TempCertificateChange" ||
                            epguServiceType.ServiceCode == "CertificateIssueNew" ||
                            epguServiceType.ServiceCode == "TempCertificateIssue" ||
                            epguServiceType.ServiceCode == "CertificateIssueNational" ||
                            epguServiceType.ServiceCode == "CertificateExam" ||
                            epguServiceType.ServiceCode == "CertificateReturn" ||
                            groupNumber == 3 ||
                            groupNumber == 5 ||
                            groupNumber == 7 ||
                            groupNumber == 8 ||
                            groupNumber == 9)
                        {
                            retList.Add(epguServiceType);
                        }
                    }
                    else
                    {
                        // CarDeregistration, CertificateIssueChange, CertificateIssueNew,
                        // TempCertificateIssue and CertificateIssueNational are not excluded here,
                        // so those codes survive in groups other than 1, 2, 4 and 6.
                        if (epguServiceType.ServiceCode != "CarCheckup"
                            && epguServiceType.ServiceCode != "CarRegistrationMain"
                            && epguServiceType.ServiceCode != "CarRegistrationDuplicate"
                            && epguServiceType.ServiceCode != "TempCertificateChange"
                            && epguServiceType.ServiceCode != "CertificateExam"
                            && epguServiceType.ServiceCode != "CertificateReturn")
                        {
                            retList.Add(epguServiceType);
                        }
                    }
                }
                return retList;
            }
            return list;
        }

        /// <summary>
        /// Получить Тип услуги по коду услуги
        /// </summary>
        /// <param name="serviceCode">Код услуги</param>
        /// <returns></returns>
        public EPGUServiceType GetByServiceCode(string serviceCode, int regionCode)
        {
            // Returns null when no type has this code in the given region. If several match, the
            // first row the query returns is taken, with no explicit sort.
            return DbSet.Where(x=>x.ServiceCode == serviceCode && x.RegionCode == regionCode).FirstOrDefault();
        }

        public List<long> GetByServiceGroup(int regionCode)
        {
            // Each group number appears once in the result, and regionCode fills placeholder {0}.
            return _unitOfWork.ExecuteQuery<long>("SELECT distinct ServiceGroup FROM EPGUServiceTypeSet WHERE RegionCode ={0}", regionCode).ToList();
        }
    }
}
