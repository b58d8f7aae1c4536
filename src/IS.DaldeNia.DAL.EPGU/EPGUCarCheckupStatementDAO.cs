/*
 * Reads, numbers and updates checkup statements through the shared unit of work inherited from
 * AbstractDAO. Loading by Id or PguId also calls the car, tractor-machine and payment DAOs with
 * the statement's Id on that same unit of work. Three separate generators derive new numbers from
 * the largest value already stored: a numeric PguId per region and inspectorate, a bracketed PguId
 * for region 76, and a ten-digit system number shared with registration statements. Decision
 * updates look the statement up by PguId and save at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Core.Data;
using System.Data.Entity;
using IS.DaldeNia.DAL.Operation;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUCarCheckupStatementDAO : AbstractDAO<EPGUCarCheckupStatement>, IEPGUCarCheckupStatementDAO, IGetEPGUStatementPguId76
    {
        public EPGUCarCheckupStatementDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        public override EPGUCarCheckupStatement GetById(long id)
        {
            // Single throws when no statement has this Id, so callers never get null here;
            // payments are loaded together with their payer through the GISGMP payment.
            var result = DbSet
                .Include(x => x.EPGUCarCheckupPayment.Select(y => y.GISGMPPayment.Person))
                .Single(x => x.Id == id);

            // The related DAOs run on the same unit of work and receive the statement Id; their
            // return values are not kept.
            new EPGUCheckupCarDAO(_unitOfWork).Get(result.Id);
            new EPGUCheckupTrakMashDAO(_unitOfWork).Get(result.Id);
            new EPGUCarCheckupPaymentDAO(_unitOfWork).Get(result.Id);

            return result;
        }

        public EPGUCarCheckupStatement GetByPguId(string pguId)
        {
            // When no statement has this PguId, null is returned before the related DAOs are
            // called.
            var result = DbSet.FirstOrDefault(x => x.PguId == pguId);

            if (result == null)
            {
                return null;
            }

            new EPGUCheckupCarDAO(_unitOfWork).Get(result.Id);
            new EPGUCheckupTrakMashDAO(_unitOfWork).Get(result.Id);
            new EPGUCarCheckupPaymentDAO(_unitOfWork).Get(result.Id);

            return result;
        }

        public long GetEPGUCarCheckupStatementPguId()
        {
            var CurrentRegionCode = Current.RegionCode.ToString();
            // The inspectorate code is padded to three digits, so region 76 with inspectorate 5
            // gives the pattern "*CH76005".
            var CurrentInspectorateCode = Current.InspectorateCode.ToString().PadLeft(3, '0');
            // Substring(3) drops the first three characters, and Max compares the remaining
            // strings as text rather than as numbers.
            string PguId = _unitOfWork.DbSet<EPGUCarCheckupStatement>()
                  .Where(c => c.PguId.Contains("*CH" + CurrentRegionCode + CurrentInspectorateCode)).Select(c => c.PguId.Substring(3)).Max();

            if (PguId != string.Empty && PguId != null)
            {
                // The remainder must be all digits or Convert.ToInt64 throws, for example
                // "76005000041" becomes 76005000042.
                return (Convert.ToInt64(PguId) + 1);
            }
            else
            {
                // No matching statement yet, so the first number is built from region,
                // inspectorate and workplace with sequence 1.
                return PkDomainObject.GetNumber(Current.RegionCode, Current.InspectorateCode, Current.WorkplaceCode, 1);
            }
        }

        /// <summary>
        /// Возвращает PGU ID (для региона 76)
        /// </summary>
        public string GetEPGUStatementPguId76(int inspectorateCode, string unitNumber, string themeCode)
        {
            if (Current.RegionCode == 76)
            {
                // '[[]' escapes the bracket inside LIKE, so only PguIds containing "[current
                // year]" match. The NOT EXISTS subquery keeps only the row whose integer after '/'
                // is the largest among rows with the same unit number, inspectorate and
                // NotFromPortal flag. {0} and {1} are passed as query parameters.
                string query = "Select sst.PguId FROM [dbo].[EPGUCarCheckupStatementSet] sst where sst.PguId like '%[[]"
                       + DateTime.Now.Year.ToString()
                       + "]%' AND sst.PguId like '%-' + {1} + '-%' AND sst.NotFromPortal=1 AND sst.Inspectorate={0}" +
                               " AND CHARINDEX('/',sst.PguId)<>0 AND Not Exists (Select sst2.PguId FROM [dbo].[EPGUCarCheckupStatementSet] sst2 where sst2.PguId like '%[[]"
                       + DateTime.Now.Year.ToString()
                       + "]%' AND sst2.PguId like '%-' + {1} + '-%' AND sst2.NotFromPortal=1 AND sst2.Inspectorate={0}" +
                               " AND CHARINDEX('/',sst2.PguId)<>0 AND CAST(substring(sst2.PguId,CHARINDEX('/',sst2.PguId)+1,LEN(sst2.PguId)-CHARINDEX('/',sst2.PguId)) as int)>CAST(substring(sst.PguId,CHARINDEX('/',sst.PguId)+1,LEN(sst.PguId)-CHARINDEX('/',sst.PguId)) as int))";
                // A null unit number is searched as "0", matching the "0" used when the new id is
                // built below.
                var PguId = _unitOfWork.ExecuteQuery<string>(query, inspectorateCode, unitNumber ?? "0").FirstOrDefault();
                if (PguId != string.Empty && PguId != null)
                {
                    // Unit number "12", no theme code and a stored suffix of 41 give "[current
                    // year] 04-12-00/42".
                    return "[" + DateTime.Now.Year.ToString() + "] " + "04"
           + "-" + (unitNumber ?? "0") + "-" + (themeCode ?? "00") + "/" + (Convert.ToInt64(PguId.Substring(PguId.IndexOf("/") + 1)) + 1).ToString();
                }
                else
                {
                    // No earlier statement in this year's sequence, so numbering restarts at /1.
                    return "[" + DateTime.Now.Year.ToString() + "] " + "04"
          + "-" + (unitNumber ?? "0") + "-" + (themeCode ?? "00") + "/" + 1;
                }
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Получить следующий системный номер заявления
        /// </summary>
        public string GetCustomNumber()
        {
            try
            {
                //получаем максимальный используемый системный номер в заявлениях на регистрацию и снятие ТС с учета ( нужно чтобы не пересекались ). 
                string maximumNum = DbSet.Where(e => e.StatementDate.Value.Year == DateTime.Now.Year)
                    .Select(e => e.CustomClaimNumber).Max();
                long result;
                //если номера не было, то начинаем с нуля
                if (string.IsNullOrEmpty(maximumNum))
                {
                    maximumNum = "0";
                }
                if (long.TryParse(maximumNum, out result))
                {
                    long maxReg;
                    // Registration statements share the same sequence. An empty or unparsable
                    // registration maximum is ignored instead of causing an error.
                    if (long.TryParse(_unitOfWork.DbSet<EPGUCarRegistrationStatement>().Where(e => e.StatementDate.Value.Year == DateTime.Now.Year)
                    .Select(e => e.CustomClaimNumber).Max(), out maxReg))
                    {
                        if (maxReg > result)
                        {
                            result = maxReg;
                        }
                    }
                    // Checkup max "0000000041" and registration max "0000000057" give 58, which is
                    // returned as "0000000058".
                    result++;
                }
                else
                {
                    throw new Exception("Не удалось преобразовать системный номер заявления: " + maximumNum + ".");
                }

                return result.ToString().PadLeft(10, '0');
            }
            catch (Exception ex)
            {
                // Every failure, including the parse error above, is wrapped with the inner
                // exception kept.
                throw new Exception("Ошибка при получении системного номера заявления!", ex);
            }
        }

        /// <summary>
        /// Обновление решения по заявлению
        /// </summary>
        public void UpdateAnswerByPguId(bool isPositive, long id, string pguId)
        {
            try
            {
                // An unknown PguId gives null here, and the resulting NullReferenceException comes
                // out wrapped by the catch below.
                EPGUCarCheckupStatement statement = GetByPguId(pguId);
                if (isPositive)
                {
                    statement.PositiveDecision_Id = id;
                }
                else
                {
                    statement.NegativeDecision_Id = id;
                }

                _unitOfWork.SaveChangesWithoutCheck();
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при сохранении новой ссылки на файл решения " + "UpdateAnswerByPguId!", ex);
            }
        }

        public long? GetIdByPguId(string pguId)
        {
            // The cast to long? makes FirstOrDefault return null rather than 0 when no statement
            // matches.
            return DbSet.Where(x => x.PguId == pguId)
                .Select(x => (long?)x.Id)
                .FirstOrDefault();
        }

        public List<EPGUCarCheckupStatement> GetByIds(List<long?> ids)
        {
            try
            {
                // A null or empty list returns an empty result without querying; otherwise
                // Contains is translated to an IN filter on DbSetView.
                if (ids != null && ids.Count > 0)
                {
                    return DbSetView.Where(x => ids.Contains(x.Id))
                                    .ToList();
                }
                return new List<EPGUCarCheckupStatement>();
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка в методе GetByIds", ex);
            }
        }
    }
}
