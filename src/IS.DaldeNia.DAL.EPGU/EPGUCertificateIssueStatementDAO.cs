using System;
using System.Data.Entity;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU.Helper;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    #region
    /// <summary>
    /// Класс DAO для работы с "Выдача свидетельства на проведение работ по строительству, реконструкции, капитальному ремонту объектов капитального строительства" через ЕПГУ.
    /// </summary>
    #endregion
    public class EPGUCertificateIssueStatementDAO : AbstractDAO<EPGUCertificateIssueStatement>, IEPGUCertificateIssueStatementDAO
    {
        #region constructor
        #region
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="context">Контекст - единица итерации с базой данных.</param>
        #endregion
        public EPGUCertificateIssueStatementDAO(UnitOfWorkBase context)
            : base(context)
        {
        }
        #endregion

        #region methods

        #region
        /// <summary>
        /// Метод возвращает сущность по идентификатору.
        /// </summary>
        /// <param name="id">Идентификатор экземпляра.</param>
        /// <returns>Сущность в случае успешного выполнения метода, null - при не нахождении сущности по переданному идентификатору.</returns>
        #endregion
        public override EPGUCertificateIssueStatement GetById(long id)
        {
            // Single throws when no statement has this id.
            EPGUCertificateIssueStatement entity = DbSet
                .Include(x => x.EPGUCertificateIssuePayment.Select(y => y.GISGMPPayment.Person))
                .Single(x => x.Id == id);

            new EPGUEducationDocumentDAO(_unitOfWork).Get(entity.Id);
            new EPGUCertificateIssuePaymentDAO(_unitOfWork).Get(entity.Id);

            return entity;
        }

        /// <summary>
        /// Метод возвращает сущность по идентификатору заявки ПГУ.
        /// </summary>
        /// <param name="pguId">Идентификатор заявки на ПГУ.</param>
        /// <returns>Сущность в случае успешного выполнения метода, в противном случае - null.</returns>
        public EPGUCertificateIssueStatement GetByPguId(string pguId)
        {
            // When no statement matches, null is returned and the related loads are skipped.
            EPGUCertificateIssueStatement entity = DbSet.FirstOrDefault(x => x.PguId == pguId);

            if (entity != null)
            {
                new EPGUEducationDocumentDAO(_unitOfWork).Get(entity.Id);
                new EPGUCertificateIssuePaymentDAO(_unitOfWork).Get(entity.Id);
            }

            return entity;
        }

        /// <summary>
        ///  Метод получения нового номмера заявления ЕПГУ
        /// </summary>
        public long GetEPGUCertificateIssueStatementPguId()
        {
            string CurrentRegionCode = Current.RegionCode.ToString();
            // The inspectorate code is padded to three digits, so 7 becomes "007".
            string CurrentInspectorateCode = Current.InspectorateCode.ToString().PadLeft(3, '0');

            // Only PguIds containing "*CE" + region + three-digit inspectorate are considered; for
            // region 50 and inspectorate 7 that is "*CE50007". Substring(3) drops the first three
            // characters before the maximum is taken.
            var maxPguId = _unitOfWork.DbSet<EPGUCertificateIssueStatement>().Where(c => c.PguId.Contains("*CE"+CurrentRegionCode+CurrentInspectorateCode))
                .Select(c => c.PguId.Substring(3)).Max();
            
            // The remaining digits are parsed and incremented, so the next number continues the
            // existing sequence.
            if(maxPguId != string.Empty && maxPguId != null)
                return Convert.ToInt64(maxPguId) + 1;

            // When there is no earlier number, a fresh one is made with sequence 1.
            return DomainObject.GetNumber(Current.RegionCode, Current.InspectorateCode, Current.WorkplaceCode, 1);
        }

        /// <summary>
        /// Метод получения нового номмера заявления ЕПГУ
        /// </summary>
        public string GetEPGUStatementPguId76(int inspectorateCode, string unitNumber, string themeCode)
        {
            // Only region 76 gets a number; every other region gets an empty string.
            if (Current.RegionCode == 76)
            {
                // Region 76 numbers have the form "[year] 04-unit-theme/n". The query looks at
                // three tables together: certificate, temporary certificate and time resolution
                // statements. It keeps entries of the current year for this unit and inspectorate
                // that have NotFromPortal=1 and contain a '/'. It then drops every entry for which
                // any of the three tables holds a larger n, which leaves the entry with the
                // highest n. In LIKE, '[[]' matches a literal '[', so the year pattern is matched
                // as written. The theme code is not filtered, so all themes of a unit share one
                // counter.
                string query = @"Select PguId from (Select sst.PguId,sst.NotFromPortal,sst.Inspectorate FROM [dbo].[EPGUCertificateIssueStatementSet] sst UNION ALL SELECT sst2.PguId,sst2.NotFromPortal,sst2.Inspectorate FROM [dbo].[EPGUTempCertificateIssueStatementSet] sst2 UNION ALL SELECT sst3.PguId,sst3.NotFromPortal,sst3.Inspectorate FROM [dbo].[EPGUTimeResolutionIssueStatementSet] sst3) as PguIdAll where " +
                "(PguIdAll.PguId like '%[[]" + DateTime.Now.Year.ToString() + "]%') AND (" +
                "PguIdAll.PguId like '%-' + {1} + '-%') AND (PguIdAll.NotFromPortal=1) AND (PguIdAll.Inspectorate={0}) AND (CHARINDEX('/',PguIdAll.PguId)<>0) AND " +
                "Not Exists (Select sstm.PguId FROM [dbo].[EPGUCertificateIssueStatementSet] sstm where sstm.PguId like '%[[]" + DateTime.Now.Year.ToString() + "]%' AND sstm.PguId like '%-' + {1} + '-%' AND sstm.NotFromPortal=1 AND sstm.Inspectorate={0} AND CHARINDEX('/',sstm.PguId)" +
                "<>0 AND CAST(substring(sstm.PguId,CHARINDEX('/',sstm.PguId)+1,LEN(sstm.PguId)-CHARINDEX('/',sstm.PguId)) as int)" +
                ">CAST(substring(PguIdAll.PguId,CHARINDEX('/',PguIdAll.PguId)+1,LEN(PguIdAll.PguId)-CHARINDEX('/',PguIdAll.PguId)) as int)) " +
                "AND Not Exists (Select sstm2.PguId FROM [dbo].[EPGUTempCertificateIssueStatementSet] sstm2 where sstm2.PguId like '%[[]" + DateTime.Now.Year.ToString() + "]%' " +
                "AND sstm2.PguId like '%-' + {1} + '-%' AND sstm2.NotFromPortal=1 AND sstm2.Inspectorate={0} AND " +
                "CHARINDEX('/',sstm2.PguId)<>0 AND CAST(substring(sstm2.PguId,CHARINDEX('/',sstm2.PguId)+1,LEN(sstm2.PguId)-CHARINDEX('/',sstm2.PguId)" +
                ") as int)>CAST(substring(PguIdAll.PguId,CHARINDEX('/',PguIdAll.PguId)+1,LEN(PguIdAll.PguId)-CHARINDEX('/',PguIdAll.PguId)" +
                ") as int)) AND Not Exists (Select sstm3.PguId FROM [dbo].[EPGUTimeResolutionIssueStatementSet] sstm3 where sstm3.PguId like '%[[]" + DateTime.Now.Year.ToString() + "]%' " +
                "AND sstm3.PguId like '%-' + {1} + '-%' AND sstm3.NotFromPortal=1 AND " +
                "sstm3.Inspectorate={0} AND CHARINDEX('/',sstm3.PguId)<>0 AND CAST(substring(sstm3.PguId,CHARINDEX('/',sstm3.PguId)+1," +
                "LEN(sstm3.PguId)-CHARINDEX('/',sstm3.PguId)) as int)>CAST(substring(PguIdAll.PguId,CHARINDEX('/',PguIdAll.PguId)+1," +
                "LEN(PguIdAll.PguId)-CHARINDEX('/',PguIdAll.PguId)) as int))";

                // A null unitNumber is searched as "0", the same default used when the number is
                // built, so search and result stay consistent.
                var maxPguId = _unitOfWork.ExecuteQuery<string>(query, new object[] { inspectorateCode, unitNumber ?? "0" }).FirstOrDefault();

                if (maxPguId != string.Empty && maxPguId != null)
                {
                    
                    // With "[year] 04-3-12/41" as the current maximum, the next number is "[year]
                    // 04-3-12/42". Only the part after the first '/' is parsed, and it must be
                    // numeric.
                    return "["+DateTime.Now.Year.ToString()+"] 04-" + (unitNumber != null ? unitNumber : "0") + "-" + (themeCode != null ? themeCode : "00") + "/" + (Convert.ToInt64(maxPguId.Substring(maxPguId.IndexOf("/") + 1)) + 1);
                }

                return "[" + DateTime.Now.Year.ToString() + "] 04-" + (unitNumber != null ? unitNumber : "0") + "-" + (themeCode != null ? themeCode : "00") + "/" + "1";
            }
            else
                return string.Empty;
        }


        /// <summary>
        /// Метод получения ид по pguId
        /// </summary>
        public long? GetIdByPguId(string pguId)
        {            
            // Null when no statement has this pguId.
            return _unitOfWork.ExecuteQuery<long?>("SELECT Id FROM EPGUCertificateIssueStatementSet WHERE PguId = {0}", pguId).FirstOrDefault();
        }

        /// <summary>
        /// Метод возвращает свидетельство по заданным id.
        /// </summary>
        /// <param name="ids">id сущностей.</param>
        /// <returns>Свидетельство в случае успешного выполнения метода, в противном случае - null.</returns>
        public List<EPGUCertificateIssueStatement> GetByListIds(List<long> ids)
        {
            return DbSetView
                   .Include(x => x.EPGUEducationDocument)
                   .Where(x => ids.Contains(x.Id))
                   .ToList();
        }

        #region
        /// <summary>
        /// Метод возвращает уникальный идентификатор ((в рамках инспекции и года) для выдачи свидетельства в результате обработки запроса ЕПГУ.
        /// </summary>
        #endregion
        /// <summary>
        /// Генерирует уникальный номер заявления.
        /// </summary>
        /// <returns>Уникальный номер заявления.</returns>
        /// <exception cref="Exception">Ошибка при генерации номера.</exception>
        public string GetCustomNumber()
        {
            try
            {
                long currentMax;

                // CustomClaimNumber values are compared as strings within the current year.
                // Because every number is padded to 9 digits, the string maximum equals the
                // numeric one. For example, "000000041" leads to "000000042".
                var max = DbSet
                    .Where(e => e.StatementDate.Value.Year == DateTime.Now.Year)
                    .Select(e => e.CustomClaimNumber)
                    .Max(); 


                // A year with no numbers yet starts at "000000001".
                if (string.IsNullOrEmpty(max))
                {
                    currentMax = 1;
                }
                else if (long.TryParse(max, out currentMax))
                {
                    currentMax++;
                }

                else
                {
                    // A value that is not numeric stops numbering. It is wrapped again by the
                    // catch below.
                    throw new Exception("Не удалось преобразовать системный номер заявления: " + max + ".");
                }

                return currentMax.ToString().PadLeft(9, '0');
            }
            catch (Exception exception)
            {
                throw new Exception("Ошибка при получении системного номера заявления!", exception);
            }
        }

        /// <summary>
        /// Метод обновляет ссылку на только что созданный файл с решением. Решения относятся к положительному или отрицательному заявлению,
        /// в зависимости от способа выдачи документа.
        /// </summary>
        /// <param name="isPositive">В true возвращает из сущности ссылку на положительное заявление.</param>
        /// <param name="id">Идентификатор файла.</param>
        /// <param name="pguId">Идентификатор заявки.</param>
        public void UpdateAnswerByPguId(bool isPositive, long id, string pguId)
        {
            try
            {
                // An unknown pguId leaves statement null. The resulting exception is wrapped
                // below.
                var statement = this.GetByPguId(pguId);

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
            catch (Exception exception)
            {
                throw new Exception("Ошибка при сохранении новой ссылки на файл решения UpdateAnswerByPguId!", exception);
            }
        }



        #region methods

        /// <summary>
        ///  Метод добавляет резутьтат запроса МВД, и сохраняет в базу данных.
        /// </summary>
        public void AddResultDeprivation(string pguId, long resultId, string statusReceived, byte codeAnswerReceived)
        {
            try
            {
                EPGUCertificateIssueStatement statement = GetByPguId(pguId);

                // An unknown pguId is ignored without saving.
                if (statement != null)
                {
                    // Stored as "status#resultId", for example "status#15".
                    statement.RequestResultDeprivation = string.Format("{0}#{1}", statusReceived, resultId);
                    statement.RequestStatusCodeDeprivation = codeAnswerReceived;
                    _unitOfWork.SaveChanges();
                }
            }
            catch (Exception exception)
            {
                throw new Exception("Ошибка при сохранении результата запроса МВД. ", exception);
            }
        }

        /// <summary>
        ///  Метод добавляет резутьтат обработки ошибки при запросе МВД, и сохраняет в базу данных.
        /// </summary>
        public void AddErrorResultDeprivation(string pguId, long resultId,string resultText, byte codeAnswerReceived)
        {
            try
            {
                EPGUCertificateIssueStatement statement = GetByPguId(pguId);

                if (statement != null)
                {
                    // A resultId of 0 means there is no result id. In that case the text passed
                    // through EPGUHelper.SetResultText900 is stored instead.
                    var value = resultId == 0 ? (long?)null : resultId;

                    string status = value.HasValue ? string.Format("Ошибка#{0}", value.Value)
                       : "Ошибка: "+ EPGUHelper.SetResultText900(resultText); 

                    statement.RequestResultDeprivation = status;
                    statement.RequestStatusCodeDeprivation = codeAnswerReceived;
                    _unitOfWork.SaveChanges();
                }
            }
            catch (Exception exception)
            {
                throw new Exception("Ошибка при сохранении результата ошибки запроса МВД. ", exception);
            }
        }
        #endregion
        #endregion
    }
}
