/*
 * Data access for vehicle registration statements: it loads a statement by key or portal
 * identifier, generates statement numbers, looks up vehicle encumbrance and constraint data, and
 * records decision links. Loading a statement also runs five related DAOs with the statement's Id
 * against the same _unitOfWork. Three number generators coexist: a numeric one from the current
 * region and inspectorate, a bracketed yearly one used only in region 76, and a ten-digit custom
 * claim number shared with checkup statements. The two lookup methods return any exception as an
 * Error field on the view instead of throwing, while the number and update methods wrap failures
 * and rethrow.
 */
using IS.DaldeNia.DAL.EPGU.Interface;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Text;

using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// Класс для работы с заявлениями на регистрацию ТС
    /// </summary>
    public class EPGUCarRegistrationStatementDAO : AbstractDAO<EPGUCarRegistrationStatement>, IEPGUStatementDAO<EPGUCarRegistrationStatement>, IGetEPGUStatementPguId76
    {


        /// <summary>
        /// Инициализация переменной основного контекста базы данных
        /// </summary>
        public EPGUCarRegistrationStatementDAO(UnitOfWorkBase context) : base(context) { }

        /// <summary>
        /// Выборка заявления по идентификатору
        /// </summary>
        /// <param name="id">Идентификатор</param>
        public override EPGUCarRegistrationStatement GetById(long id)
        {
            // Include eagerly loads each payment's GISGMP payment and its person; Single throws if
            // no statement or more than one statement has this id.
            var statement = DbSet.Include(x => x.EPGUCarRegistrationPayment.Select(y => y.GISGMPPayment.Person)).Single(x => x.Id == id);

            // The five related Get calls run against the statement's own unit of work and their
            // return values are discarded; GetByPguId repeats the same sequence.
            new EPGUOwnershipDocumentDAO(_unitOfWork).Get(statement.Id);

            new EPGUAggregateDocumentDAO(_unitOfWork).Get(statement.Id);

            new EPGURemovedAggregateDAO(_unitOfWork).Get(statement.Id);

            new EPGURegistrationCarDAO(_unitOfWork).Get(statement.Id);

            new EPGUCarRegistrationPaymentDAO(_unitOfWork).Get(statement.Id);

            return statement;
        }

        /// <summary>
        /// Получение заявления по идентификатору ПГУ
        /// </summary>
        /// <param name="pguId">Идентификатор ПГУ</param>        
        /// <returns>EPGUCarRegistrationStatement</returns>
        public EPGUCarRegistrationStatement GetByPguId(string pguId)
        {
            // Returns null when no statement has this pguId; if several share it, FirstOrDefault
            // takes one with no ordering given.
            var statement = DbSet.FirstOrDefault(x => x.PguId == pguId);

            // On null the related loads are skipped and null goes back to the caller.
            if (statement != null)
            {
                new EPGUOwnershipDocumentDAO(_unitOfWork).Get(statement.Id);

                new EPGUAggregateDocumentDAO(_unitOfWork).Get(statement.Id);

                new EPGURemovedAggregateDAO(_unitOfWork).Get(statement.Id);

                new EPGURegistrationCarDAO(_unitOfWork).Get(statement.Id);

                new EPGUCarRegistrationPaymentDAO(_unitOfWork).Get(statement.Id);
            }

            return statement;
        }

        /// <summary>
        /// Получить следующий номер заявления
        /// </summary>
        public long GetEPGUCarRegistrationStatementPguId()
        {
            string strCurrentRegionCode = Current.RegionCode.ToString();
            // The inspectorate code is zero-padded to three digits, so region 5 and inspectorate 7
            // give the search key "*RE5007".
            string strCurrentInspectorateCode = Current.InspectorateCode.ToString().PadLeft(3, '0');
            // Substring(3) drops the first three characters, and Max compares the remaining
            // suffixes as strings, not as numbers.
            string PguIdMax = _unitOfWork.DbSet<EPGUCarRegistrationStatement>().Where(c => c.PguId.Contains("*RE" + strCurrentRegionCode + strCurrentInspectorateCode)).Select(c => c.PguId.Substring(3)).Max();
            if (PguIdMax != string.Empty && PguIdMax != null)
            {
                // Convert.ToInt64 throws if the suffix is not all digits; a suffix "5007000123"
                // yields 5007000124.
                return Convert.ToInt64(PguIdMax) + 1;
            }
            else
            {
                // With no matching statements, the number comes from DomainObject.GetNumber with
                // the current region, inspectorate and workplace codes and 1.
                return DomainObject.GetNumber(Current.RegionCode, Current.InspectorateCode, Current.WorkplaceCode, 1);
            }
        }

        /// <summary>
        /// Builds the next number in the form "[year] 04-unit-theme/n" for region 76 only and
        /// returns an empty string in every other region. A null unit becomes "0" and a null theme
        /// becomes "00".
        /// </summary>
        public string GetEPGUStatementPguId76(int inspectorateCode, string unitNumber, string themeCode)
        {
            if(Current.RegionCode == 76)
            {
                // "[[]" escapes the bracket in LIKE so the pattern matches a literal "[year]". The
                // NOT EXISTS keeps only current-year, non-portal rows of this inspectorate and
                // unit whose integer after the slash is the largest. SQL Server's CAST fails if
                // that text is not numeric. The year is concatenated into the text, while the
                // inspectorate and the unit pattern are passed as parameters {0} and {1}.
                string strSql = "Select sst.PguId FROM [dbo].[EPGUCarRegistrationStatementSet] sst where sst.PguId like '%[[]"+DateTime.Now.Year.ToString()+"]%' AND sst.PguId like {1} AND sst.NotFromPortal=1 AND sst.Inspectorate={0} AND CHARINDEX('/',sst.PguId)<>0 AND Not Exists (Select sst2.PguId FROM [dbo].[EPGUCarRegistrationStatementSet] sst2 where sst2.PguId like '%[[]"+DateTime.Now.Year.ToString()+"]%' AND sst2.PguId like {1} AND sst2.NotFromPortal=1 AND sst2.Inspectorate={0} AND CHARINDEX('/',sst2.PguId)<>0 AND CAST(substring(sst2.PguId,CHARINDEX('/',sst2.PguId)+1,LEN(sst2.PguId)-CHARINDEX('/',sst2.PguId)) as int)>CAST(substring(sst.PguId,CHARINDEX('/',sst.PguId)+1,LEN(sst.PguId)-CHARINDEX('/',sst.PguId)) as int))";

                // The unit pattern "%-unit-%" does not include the theme code, so the sequence is
                // shared by all themes of one unit; if several rows tie, FirstOrDefault picks one.
                string PguIdMax = _unitOfWork.ExecuteQuery<String>(strSql, inspectorateCode, "%-" + (unitNumber ?? "0") + "-%").FirstOrDefault();
                if (PguIdMax != string.Empty && PguIdMax != null)
                {
                    // Takes the digits after the first '/' and adds one, so a maximum of "[year]
                    // 04-3-00/41" gives "/42" with the caller's unit and theme.
                    return "["+DateTime.Now.Year.ToString()+"] 04-"+((unitNumber != null) ? unitNumber : "0")+"-"+((themeCode != null) ? themeCode : "00")+"/" + (Convert.ToInt64(PguIdMax.Substring(PguIdMax.IndexOf("/") + 1)) + 1) ;
                }
                else
                {
                    // With no number yet this year for this unit, the sequence starts at 1.
                    return "[" + DateTime.Now.Year.ToString() + "] 04-" + ((unitNumber != null) ? unitNumber : "0") + "-" + ((themeCode != null) ? themeCode : "00") + "/1";
                }
            }
            else
            {
                return string.Empty;
            }
            
        }

        /// <summary>
        /// Выборка идентификатора заявления по идентификатору ПГУ
        /// </summary>
        /// <param name="pguId">Идентификатор ПГУ</param>
        /// <returns>Идентификатор заявления</returns>
        public long? GetIdByPguId(string pguId)
        {
            // pguId is passed as a query parameter; FirstOrDefault gives null when no row matches.
            return _unitOfWork.ExecuteQuery<long?>("SELECT Id FROM EPGUCarRegistrationStatementSet WHERE PguId = {0}", pguId).FirstOrDefault();

        }

        /// <summary>
        /// Looks up vehicles in fnGetCar as of now by plate number (grz) or psm. The first clause
        /// of the WHERE is covered by the two ORs, so a row matches if either value is equal.
        /// </summary>
        public EPGUOperationsInformationView GetOperationsData(string psm, string grz)
        {
            try
            {
                List<EPGUOperationsInformationView> cars = new List<EPGUOperationsInformationView>();

                cars = _unitOfWork.ExecuteQuery<EPGUOperationsInformationView>(@"SELECT IsInMortgage, IsInConstraint, IsInLeasing, Car_Id AS CarId, CurrentPsm, IssuedGrz, Number FROM dbo.fnGetCar(null, {0}, 0, 0) 
                                                                               WHERE (IssuedGrz = {1} AND CurrentPsm = {2}) OR IssuedGrz = {1} OR CurrentPsm = {2}", DateTime.Now, grz, psm).ToList();
                // For several matches, the result ORs each flag across all cars and lists every
                // car in Message. With two cars where only one is leased, IsInLeasing is true.
                // CarId, Number and the other identity fields keep their defaults.
                if (cars.Count > 1)
                {
                    StringBuilder message = new StringBuilder(@"Найдено несколько ТС с совпадающими ГРЗ или ПСМ:" + Environment.NewLine);
                    for (int i = 0; i < cars.Count; i++)
                    {
                        message.AppendLine(string.Format("{0}. ГРЗ: {1}; ПСМ: {2}; Номер: {3}; Находится в залоге: {4}; Наложено ограничение: {5}; Находится в лизинге: {6}",
                                                 i + 1, cars[i].IssuedGrz, cars[i].CurrentPsm, cars[i].Number, (cars[i].IsInMortgage ? "ДА" : "НЕТ"), (cars[i].IsInConstraint ? "ДА" : "НЕТ"),
                                                 (cars[i].IsInLeasing ? "ДА" : "НЕТ")));
                    }

                    return new EPGUOperationsInformationView()
                    {
                        IsInMortgage = cars.Select(x => x.IsInMortgage).Aggregate((a, b) => { return (a || b); }),
                        IsInConstraint = cars.Select(x => x.IsInConstraint).Aggregate((a, b) => { return (a || b); }),
                        IsInLeasing = cars.Select(x => x.IsInLeasing).Aggregate((a, b) => { return (a || b); }),
                        Message = message.ToString()
                    };
                }
                else
                {
                    // Zero rows give null and one row gives that row unchanged.
                    return cars.SingleOrDefault();
                }
            }
            catch (Exception ex)
            {
                // Failures are returned rather than thrown, so callers must check Error as well as
                // null.
                return new EPGUOperationsInformationView()
                {
                    Error = IS.DaldeNia.Platform.Common.ExceptionHelper.GetFullMessage(ex)
                };
            }
        }

        public EPGUOperationsInformationView GetConstraintData(string workNumber)
        {
            try
            {
                // Only active constraint entries count, meaning those with no DateRemoval for this
                // work number.
                List<CarConstraintRegister> car = _unitOfWork.DbSet<CarConstraintRegister>().Where(x => x.WorkNumber == workNumber && x.DateRemoval == null).ToList();
                if (car.Count > 1)
                {
                    StringBuilder message = new StringBuilder(@"Найдено несколько ТС с совпадающим заводским номером:" + Environment.NewLine);
                    for (int i = 0; i < car.Count; i++)
                    {
                        message.AppendLine(string.Format("{0}. Заводской номер: {1}; ГРЗ: {2}; Марка: {3}; Владелец: {4}",
                                                 i + 1, car[i].WorkNumber, car[i].GrzNumber, car[i].Mark, car[i].OwnerName));
                    }

                    // For several entries only Message is set, and IsInConstraint keeps its
                    // default of false.
                    return new EPGUOperationsInformationView()
                    {
                        Message = message.ToString()
                    };
                }
                else if (car.Count == 0)
                {
                    return null;
                }
                else
                {
                    // For exactly one entry only the flag and a fixed message are returned; the
                    // entry's own fields are not copied.
                    return new EPGUOperationsInformationView()
                    {
                        IsInConstraint = true,
                        Message = "Транспортное средство найдено в реестре ограничений ТС"
                    };
                }
            }
            catch (Exception ex)
            {
                return new EPGUOperationsInformationView()
                {
                    Error = IS.DaldeNia.Platform.Common.ExceptionHelper.GetFullMessage(ex)
                };
            }
        }

        public string GetCustomNumber()
        {
            try
            {
                // Max over strings works numerically only because numbers are stored padded to ten
                // digits at the end of this method.
                string customClaimNumber = DbSet.Where(e => e.StatementDate.Value.Year == DateTime.Now.Year).Select(e => e.CustomClaimNumber).Max();
                long lastCustomClaimNumber;
                if (string.IsNullOrEmpty(customClaimNumber))
                {
                    // When no statement exists this year, numbering starts from 0, so the first
                    // number is "0000000001".
                    customClaimNumber = "0";
                }
                if (long.TryParse(customClaimNumber, out lastCustomClaimNumber))
                {
                    long lastCustomClaimCheckupNumber;
                    string checkupCustomClaimNumber = _unitOfWork.DbSet<EPGUCarCheckupStatement>().Where(e => e.StatementDate.Value.Year == DateTime.Now.Year).Select(e => e.CustomClaimNumber).Max();
                    // The checkup maximum is used only if it parses and is larger: registration
                    // "0000000012" with checkup "0000000015" gives "0000000016".
                    if (long.TryParse(checkupCustomClaimNumber, out lastCustomClaimCheckupNumber) && lastCustomClaimCheckupNumber > lastCustomClaimNumber)
                    {
                        lastCustomClaimNumber = lastCustomClaimCheckupNumber;
                    }
                    lastCustomClaimNumber++;
                }
                else
                {
                    throw new Exception(String.Concat("Не удалось преобразовать системный номер заявления: ", customClaimNumber, "."));
                }

                return lastCustomClaimNumber.ToString().PadLeft(10, '0');
            }
            catch (Exception ex)
            {
                // Every failure, including the parse error above, is rethrown wrapped with the
                // original as inner exception.
                throw new Exception("Ошибка при получении системного номера заявления!", ex);
            }
        }
        /// <summary>
        /// Stores the decision id as positive or negative on the statement found by pguId.
        /// GetByPguId returns null for an unknown pguId, and the assignment then throws, which ends
        /// up wrapped below.
        /// </summary>
        public void UpdateAnswerByPguId(bool isPositive, long id, string pguId)
        {
            try
            {
                EPGUCarRegistrationStatement statement = GetByPguId(pguId);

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
                throw new Exception("Ошибка при сохранении новой ссылки на файл решения UpdateAnswerByPguId!", ex);
            }
        }
    }
}
