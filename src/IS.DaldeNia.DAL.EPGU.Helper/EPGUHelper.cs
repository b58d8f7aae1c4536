/*
 * Static helpers for portal (EPGU) statements, reached through UnitOfWork-backed DAOs. They load a
 * statement's view and pick the concrete statement DAO by the numeric service group (1 to 11).
 * They also choose which status types a user may pick for each region, map service codes to
 * operation type names, validate applicant data, and compare requested driving categories with
 * register certificates. SetUSMTEPGUStatement reads a USMT information message and writes a result
 * text and a status code into a certificate-issue or car-registration statement, calling
 * FindCarInCars to rewrite one '&'-separated segment of a multi-request result. Several methods
 * open their own UnitOfWork; GetStatementByServiceType, SetSlotDateTimeByPguId and
 * SetAddressOfInspectionBySlotDateTime can run inside the caller's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Operation;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Common;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Core.Data.Domain.EPGU;
using IS.DaldeNia.Core.Data.Domain.EPGU.Arguments;
using IS.DaldeNia.Core.Data.Domain.EPGU.Web;
using IS.DaldeNia.Platform.Common;

namespace IS.DaldeNia.DAL.EPGU.Helper
{
    /// <summary>
    /// Holder of static methods only, with no fields, so calls share nothing except the database
    /// reached through each UnitOfWork.
    /// </summary>
    public class EPGUHelper
    {
        /// <summary>
        /// Fills StatusNote in place on each item whose StatusCode is none of 80, 801, 4 and 441.
        /// Items with those codes keep whatever note they had, and an empty list does nothing. One
        /// UnitOfWork serves every lookup and no save is made, because only the view objects passed
        /// in are changed.
        /// </summary>
        public static void PreparationForPrintingRegisterMFCDocuments(List<EPGUStatementView> list)
        {
            using (UnitOfWork uow = new UnitOfWork())
            {
                foreach (var x in list)
                {
                    // The two nested tests together exclude four codes; a code must pass both to
                    // get a note, e.g. 80 stops at the first test and 441 at the second.
                    if (x.StatusCode != 80 && x.StatusCode != 801)
                    {
                        if (x.StatusCode != 4 && x.StatusCode != 441)
                        {
                            // A new status DAO is built for each matching item, but all of them
                            // share the uow opened above.
                            x.StatusNote = new EPGUStatementStatusDAO(uow).GetNoteStatusfFailure(x.PguId);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Returns the typed statement for a portal id only when the service type, found by the
        /// view's ServiceCode and the region, is auto-charge and has a paid action type. Otherwise
        /// it returns null, with paidActionType_Id null and shortNameServiceType empty. Example: a
        /// service type with IsAutoCharge true, PaidActionType_Id 5 and ServiceGroup 3 yields 5,
        /// its ShortDescription and the statement from EPGUMortgageStatementDAO.
        /// </summary>
        public static IEPGUStatement GetStatementByServiceType(string pguId, int regionCode, out string shortNameServiceType, out long? paidActionType_Id, UnitOfWork uow = null)
        {
            IEPGUStatement result = null;
            // Out parameters get their defaults before any lookup, so these are the values callers
            // see on every path that returns null.
            paidActionType_Id = null;
            shortNameServiceType = string.Empty;

            // Without a caller's UnitOfWork a fresh one is made here and used for all three
            // lookups below.
            if (uow == null)
            {
                uow = new UnitOfWork();
            }

            // The view gives the ServiceCode used to find the service type and the PguId used
            // again to load the typed statement.
            EPGUStatementView statementView = new EPGUStatementViewDAO(uow).GetByPguId(pguId);
            // The service type is looked up by service code together with regionCode, so one code
            // can have different settings in different regions.
            EPGUServiceType serviceType = new EPGUServiceTypeDAO(uow).GetByServiceCode(statementView.ServiceCode, regionCode);

            if (serviceType != null)
            {
                // Only an explicit true passes this test.
                if (serviceType.IsAutoCharge == true)
                {
                    if (serviceType.PaidActionType_Id.HasValue)
                    {
                        paidActionType_Id = serviceType.PaidActionType_Id;
                        shortNameServiceType = serviceType.ShortDescription;
                        // ServiceGroup.Value is read only after the checks above succeed; its
                        // number chooses the DAO in GetEPGUStatementByPguIdAndServiceGroup.
                        result = GetEPGUStatementByPguIdAndServiceGroup(statementView.PguId, serviceType.ServiceGroup.Value, uow);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Dispatches service groups 1 to 11 to the DAO of the matching statement table and returns
        /// what its GetByPguId gives; any other group number gives null. SetSlotDateTime uses the
        /// same group-to-DAO table, so a new group needs a case in both places.
        /// </summary>
        public static IEPGUStatement GetEPGUStatementByPguIdAndServiceGroup(string pguId, long serviceGroup, UnitOfWork uow)
        {
            switch (serviceGroup)
            {
                case 1:
                    return new EPGUCarRegistrationStatementDAO(uow).GetByPguId(pguId);
                case 2:
                    return new EPGUCarCheckupStatementDAO(uow).GetByPguId(pguId);
                case 3:
                    return new EPGUMortgageStatementDAO(uow).GetByPguId(pguId);
                case 4:
                    return new EPGUCertificateIssueStatementDAO(uow).GetByPguId(pguId);
                case 5:
                    return new EPGUTimeResolutionIssueStatementDAO(uow).GetByPguId(pguId);
                case 6:
                    return new EPGUTempCertificateIssueStatementDAO(uow).GetByPguId(pguId);
                case 7:
                    return new EPGUEducationLicenseStatementDAO(uow).GetByPguId(pguId);
                case 8:
                    return new EPGUTechnicalEstimationDAO(uow).GetByPguId(pguId);
                case 9:
                    return new EPGUPretentionComissionDAO(uow).GetByPguId(pguId);
                case 10:
                    return new EPGUIssueBlankToManufacturerDAO(uow).GetByPguId(pguId);
                case 11:
                    return new EPGUAttractionStatementDAO(uow).GetByPguId(pguId);
            }

            return null;
        }

        /// <summary>
        /// Reports whether a status counts as complete, judged by its code or by its name. The name
        /// is statusName, or, when that is null, the name looked up by statusCode. Example: 3, 33
        /// and 333 are complete in every region; 31 and 32 only when regionCode is
        /// RegionConsts.Moscow_50; 77 in every other region, including a null regionCode, because a
        /// null byte? is unequal to the constant.
        /// </summary>
        [Obsolete("В ветке Москвы он есть, но в девелопе его убрали. Нужно тоже убрать его. Добавил при мерже")]
        public static bool CheckCompleteStatus(long? statusCode, string statusName, byte? regionCode = null)
        {
            using (UnitOfWork uow = new UnitOfWork())
            {
                // The status table is read only when statusName is null, but the UnitOfWork is
                // opened either way.
                string txt = statusName ?? new EPGUStatementStatusTypeDAO(uow).GetNameById(statusCode);

                // Any single match returns true. The name texts are matched exactly with
                // case-sensitive ==, and they mean "service rendered", "executed", "processing
                // finished, reply sent to the applicant" and "documents to be issued at the
                // inspectorate". A matching name makes the status complete whatever its code.
                if (statusCode == 3 ||
                    statusCode == 33 ||
                    statusCode == 333 ||
                    (
                        regionCode == RegionConsts.Moscow_50
                            &&
                        (
                            statusCode == 31
                                ||
                            statusCode == 32
                        )
                    ) ||
                    (statusCode == 77
                        &&
                        regionCode != RegionConsts.Moscow_50
                    )
                    || txt == "Услуга оказана"
                    || txt == "Исполнено"
                    || txt == "Обработка заявки завершена, ответ направлен заявителю"
                    || txt == "Документы подлежат выдаче в инспекции"
                    )
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Builds the status types a user may choose for a statement. It picks a DAO query by
        /// region code and by whether the statement came from the portal (NotFromPortal), and for
        /// some regions also by service type, portal type or inspector rights. The result is sorted
        /// by Name. Regions with no rule of their own fall back to GetForPortalRPGU for portal
        /// statements and GetForNotFromPortal for the others.
        /// </summary>
        public static List<EPGUStatementStatusType> GetEPGUStatementStatusTypeByRegionCodeAndStatement(byte regionCode, EPGUStatementView statementView
            , IS.DaldeNia.Platform.Core.Data.Inspector inspector)
        {
            List<EPGUStatementStatusType> statementStatusTypes = new List<EPGUStatementStatusType>();
            using (UnitOfWork uow = new UnitOfWork())
            {
                EPGUStatementStatusTypeDAO epguStatementStatusTypeDAO = new EPGUStatementStatusTypeDAO(uow);

                // Region 35 uses one query for portal and non-portal statements alike, so
                // NotFromPortal is not read for it.
                if (regionCode == 35)
                {
                    // Only the current StatusCode is passed; the region-35 list depends on nothing
                    // else in the view.
                    statementStatusTypes = epguStatementStatusTypeDAO.GetForRegion35(statementView.StatusCode);
                }
                else
                {
                    // NotFromPortal must have a value for every region other than 35, because
                    // .Value is read here. False selects the portal branch below.
                    if (!statementView.NotFromPortal.Value)
                    {
                        // These six regions share the typical portal list, and the seven regions
                        // in the next test share GetTypicalEPGUWith7. A region listed in neither
                        // falls through to the tests that follow.
                        if (regionCode == 62 || regionCode == 54 || regionCode == 39 || regionCode == 28 || regionCode == 86 || regionCode == 89)
                        {
                            statementStatusTypes = epguStatementStatusTypeDAO.GetTypicalEPGU(statementView.StatusCode);
                        }
                        else
                            if (regionCode == 44 || regionCode == 25 || regionCode == 56 || regionCode == 45 || regionCode == 46 || regionCode == 69 || regionCode == 47)
                            {
                                statementStatusTypes = epguStatementStatusTypeDAO.GetTypicalEPGUWith7(statementView.StatusCode);
                            }
                            else
                                if (regionCode == 76)
                                {
                                    // For region 76, a null TypePGU or TypePGU 1 gets the regional
                                    // portal list built from the region code. Any other type gets
                                    // the region-76 list built from StatusCode.
                                    if ((statementView.TypePGU == null) || statementView.TypePGU == 1)
                                    {
                                        statementStatusTypes = epguStatementStatusTypeDAO.GetForPortalRPGU(regionCode);
                                    }
                                    else
                                    {
                                        statementStatusTypes = epguStatementStatusTypeDAO.GetEPGUForRegion76(statementView.StatusCode);
                                    }
                                }
                                else
                                    if (regionCode == 26)
                                    {
                                        // Regions 26, 71, 73 and 63 also pass
                                        // inspector.IsAdministrator, so administrators can get a
                                        // different list. inspector must not be null on these
                                        // paths, nor for region 48.
                                        statementStatusTypes = epguStatementStatusTypeDAO.GetForRegion26(statementView.StatusCode, inspector.IsAdministrator);
                                    }
                                    else
                                        if (regionCode == 24)
                                        {
                                            // Region 24 loads the service type by ServiceType_Id,
                                            // which must have a value. The nine listed service
                                            // codes go to GetForPortalForRegion24New and every
                                            // other code to GetForPortalForRegion24.
                                            EPGUServiceType serviceType = new EPGUServiceTypeDAO(uow).GetById(statementView.ServiceType_Id.Value);
                                            if (new[] { "EducationLicense", "CertificateIssueNew", "TempCertificateIssue", "CarRegistrationMain", "CarRegistrationLeasing", "CarRegistrationEdit", "CarRegistrationDuplicate", "CarRegistrationAggregate", "CarDeregistration" }.Contains(serviceType.ServiceCode))
                                            {
                                                statementStatusTypes = epguStatementStatusTypeDAO.GetForPortalForRegion24New(statementView.StatusCode);
                                            }
                                            else
                                            {
                                                statementStatusTypes = epguStatementStatusTypeDAO.GetForPortalForRegion24(statementView.StatusCode);
                                            }


                                        }
                                        else
                                            if (regionCode == 2)
                                            {
                                                // Region 2 has its own StatusCode-based list.
                                                statementStatusTypes = epguStatementStatusTypeDAO.GetForRegion02(statementView.StatusCode);
                                            }
                                            else
                                                if (regionCode == 50)
                                                {
                                                    // Region 50 also passes the statement's service
                                                    // code, and the third argument is always false here.
                                                    statementStatusTypes = epguStatementStatusTypeDAO.GetForRegion50(statementView.StatusCode, statementView.ServiceCode, false);
                                                }
                                                else if (regionCode == 48)
                                                {
                                                    // Region 48 splits on PguId length: '12345678' (8
                                                    // characters) gets the region-48 list with the
                                                    // inspector's PGU-role flag, while '1234567' gets
                                                    // the regional portal list. PguId must not be null
                                                    // on this path.
                                                    if (statementView.PguId.Length >= 8)
                                                    {
                                                        bool isRolePgu = false;
                                                        List<InspectorRole> inspectorRoles = new InspectorRoleDAO(uow).GetRolePguByInspectorId(inspector.Id);
                                                        // isRolePgu becomes true only for a non-null list
                                                        // with at least one role.
                                                        if (inspectorRoles != null && inspectorRoles.Count() > 0)
                                                        {
                                                            isRolePgu = true;
                                                        }
                                                        statementStatusTypes = epguStatementStatusTypeDAO.GetForRegion48(statementView.StatusCode, isRolePgu);
                                                    }
                                                    else
                                                    {
                                                        statementStatusTypes = epguStatementStatusTypeDAO.GetForPortalRPGU(regionCode);
                                                    }
                                                }
                                                else
                                                    if (regionCode == 71)
                                                    {
                                                        // Regions 71, 73 and 63, like 26, pass the
                                                        // administrator flag with the status code.
                                                        statementStatusTypes = epguStatementStatusTypeDAO.GetForRegion71(statementView.StatusCode, inspector.IsAdministrator);
                                                    }
                                                    else
                                                        if (regionCode == 73)
                                                        {
                                                            statementStatusTypes = epguStatementStatusTypeDAO.GetForRegion73(statementView.StatusCode, inspector.IsAdministrator);
                                                        }
                                                        else
                                                            if (regionCode == 63)
                                                            {
                                                                statementStatusTypes = epguStatementStatusTypeDAO.GetForRegion63(statementView.StatusCode, inspector.IsAdministrator);
                                                            }
                                                            else
                                                                if (regionCode == 36)
                                                                {
                                                                    // Region 36 has a StatusCode-only list.
                                                                    statementStatusTypes = epguStatementStatusTypeDAO.GetForRegion36(statementView.StatusCode);
                                                                }
                                                                else
                                                                    if (regionCode == 59)
                                                                    {
                                                                        // Region 59 also passes ServiceGroup, so the list
                                                                        // can differ between statement kinds.
                                                                        statementStatusTypes = epguStatementStatusTypeDAO.GetForRegion59(statementView.StatusCode, statementView.ServiceGroup);
                                                                    }
                                                                    else
                                                                        if (regionCode == 77)
                                                                        {
                                                                            // Region 77 passes the service type, status, status
                                                                            // type, reason and prefix codes. The non-portal
                                                                            // branch makes the same call with the same
                                                                            // arguments, so for region 77 the list does not
                                                                            // depend on NotFromPortal.
                                                                            statementStatusTypes = epguStatementStatusTypeDAO.GetEPGUForRegion77(statementView.ServiceTypeId, statementView.StatusCode, statementView.StatusTypeCode, statementView.ReasonCode, statementView.PrefixCode, true);
                                                                        }
                                                                        else
                                                                        {
                                                                            // Any portal region not named above gets the
                                                                            // regional portal list keyed only by region code.
                                                                            statementStatusTypes = epguStatementStatusTypeDAO.GetForPortalRPGU(regionCode);
                                                                        }
                    }
                    else
                    {
                        if (regionCode == 76)
                        {
                            // For non-portal statements in region 76 the list comes from the
                            // service type and the statement's OrderNumber; a missing OrderNumber
                            // is passed as 0. ServiceType_Id must have a value here.
                            int orderNumber = statementView.OrderNumber.HasValue ? statementView.OrderNumber.Value : 0;
                            statementStatusTypes = epguStatementStatusTypeDAO.GetByServiceTypeAfterNumber(statementView.ServiceType_Id.Value, orderNumber);
                        }
                        else
                        {
                            if (regionCode == 77)
                            {
                                statementStatusTypes = epguStatementStatusTypeDAO.GetEPGUForRegion77(statementView.ServiceTypeId, statementView.StatusCode, statementView.StatusTypeCode, statementView.ReasonCode, statementView.PrefixCode, true);
                            }
                            else
                            {
                                // Other non-portal regions get a list keyed only by region code.
                                statementStatusTypes = epguStatementStatusTypeDAO.GetForNotFromPortal(regionCode);
                            }
                        }
                    }
                }
            }

            // Sorting runs after the UnitOfWork is disposed, on the list already loaded. LINQ
            // OrderBy is stable, so entries with equal names keep the order the DAO gave them.
            return statementStatusTypes.OrderBy(x => x.Name).ToList();
        }



        /// <summary>
        /// Decides from Current.RegionCode and the service code whether a single charge may be
        /// created. It returns false for 'CertificateIssueNew' in RegionConsts.Moscow_50 and for
        /// every service in regions 24 and 35, and true otherwise. Example: region 24 with any code
        /// gives false; RegionConsts.Moscow_50 with 'CarRegistrationMain' gives true.
        /// </summary>
        public static bool CheckCreateOneCharge(string serviceCode)
        {
            // In RegionConsts.Moscow_50 only the one service code is refused; every other code
            // continues to the tests below.
            if (Current.RegionCode == RegionConsts.Moscow_50)
            {
                if (serviceCode == "CertificateIssueNew")
                {
                    return false;
                }
            }
            // Regions 24 and 35 refuse every service code, so serviceCode is not read for them.
            if (Current.RegionCode == 24)
            {
                return false;
            }
            if (Current.RegionCode == 35)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Maps a portal service code to the Name of an operation type record, read by a fixed id
        /// or a PlatformOperationTypeConsts value. Many codes share one record, e.g. every plain
        /// car-registration code reads id 8, 'CarDeregistration' reads 14 and
        /// 'MortgagePhysicalMany' reads 34. Unknown codes and null match no case and return an
        /// empty string without any lookup. Every listed id must exist, because Name is read
        /// straight from GetById.
        /// </summary>
        public static string GetOperationTypeName(string serviceCode)
        {
            using (UnitOfWork uow = new UnitOfWork())
            {
                OperationTypeDAO operationTypeDAO = new OperationTypeDAO(uow);

                switch (serviceCode)
                {
                    case "CarRegistrationMain":
                        return operationTypeDAO.GetById(8).Name;
                    case "CarRegistrationArmy":
                        return operationTypeDAO.GetById(8).Name;
                    case "CarRegistrationUsed":
                        return operationTypeDAO.GetById(8).Name;
                    case "CarRegistrationUsedDuplicate":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.CarDuplicateOperation).Name;
                    case "CarRegistrationDuplicate":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.CarDuplicateOperation).Name;
                    case "CarRegistrationNew":
                        return operationTypeDAO.GetById(8).Name;
                    case "CarRegistrationJudgement":
                        return operationTypeDAO.GetById(8).Name;
                    case "CarRegistrationHistory":
                        return operationTypeDAO.GetById(8).Name;
                    case "CarDeregistration":
                        return operationTypeDAO.GetById(14).Name;
                    case "CarCheckupPhysical":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.CheckupOperation).Name;
                    case "CarCheckupJuridical":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.CheckupOperation).Name;
                    case "MortgagePhysical":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.MortgageOperation).Name;
                    case "MortgageJuridical":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.MortgageOperation).Name;
                    case "MortgagePhysicalMany":
                        return operationTypeDAO.GetById(34).Name;
                    case "CertificateIssueNational":
                        return operationTypeDAO.GetById(19).Name;
                    case "CertificateIssueChange":
                        return operationTypeDAO.GetById(17).Name;
                    case "CertificateIssueNew":
                        return operationTypeDAO.GetById(19).Name;
                    case "TimeResolutionIssue":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.TimeResolusion).Name;
                    case "TempCertificateIssue":
                        return operationTypeDAO.GetById(18).Name;
                    case "EducationLicenseAttestation":
                        return operationTypeDAO.GetById(24).Name;
                    case "EducationLicense":
                        return operationTypeDAO.GetById(24).Name;
                    case "TempCarRegistration":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.TempRegistrationOperation).Name;
                    case "CarRegistrationLeasing":
                        return operationTypeDAO.GetById(8).Name;
                    case "CarRegistrationEdit":
                        return operationTypeDAO.GetById(25).Name;
                    case "CarRegistrationAggregate":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.CarAggregateWithoutPsmOperation).Name;
                    case "MortgageNew":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.MortgageOperation).Name;
                    case "MortgageChange":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.MortgageOperation).Name;
                    case "MortgageDuplicate":
                        return operationTypeDAO.GetById(33).Name;
                    case "PretentionComission":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.MortalityCause).Name;
                    case "CarTransit":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.IssueTransit).Name;
                    case "TechnicalInspectionCar":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.CheckupOperation).Name;
                    case "AdmissionExaminations":
                        return operationTypeDAO.GetById(19).Name;
                    case "CarCheckup":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.CheckupOperation).Name;
                    case "AttractionRegistration":
                        return operationTypeDAO.GetById(1).Name;
                    case "AttractionDeregistration":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.AttractionDeregistrationOperation).Name;
                    case "CarCheckupRepeat":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.CheckupOperation).Name;
                    case "CarRegistrationMainWithInspection":
                        return operationTypeDAO.GetById(8).Name;
                    case "CarRegistrationIndividualCreativity":
                        return operationTypeDAO.GetById(8).Name;
                    case "TempCarAdmission":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.IssueTransit).Name;
                    case "CarRequestInfo":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.GaveHelpToPersonAboutRegisterAction).Name;
                    case "AttractionRequestInfo":
                        return operationTypeDAO.GetById(PlatformOperationTypeConsts.IssueCertificateActionsOnAttraction).Name;
                }

                // Reached only for codes with no case, including null, since a switch on a null
                // string matches none of them.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the first missing-data message that blocks creating an operation, or an empty
        /// string when the statement passes. Each message means "operation impossible" followed by
        /// the missing item. Example: a physical person in service group 11 with no names but a
        /// birth date passes, while the same statement in group 1 fails on the first name.
        /// </summary>
        public static string CommonCheckCreateOperation(IEPGUStatement statement, long serviceGroup)
        {
            // Only an explicit true selects the physical-person checks; false or null falls to the
            // juridical check below.
            if (statement.IsPhysical == true)
            {
                if (serviceGroup != 11)
                {
                    // First name is checked before surname, so when both are missing only the
                    // first-name message is returned.
                    if (string.IsNullOrWhiteSpace(statement.PhysicalFirstname))
                    {
                        return "Проведение операции невозможно. Отсутствует имя физического лица.";
                    }
                    if (string.IsNullOrWhiteSpace(statement.PhysicalSurname))
                    {
                        return "Проведение операции невозможно. Отсутствует фамилия физического лица.";
                    }
                }
                // The birth date is required for every physical person except one whose
                // PhysicalPersonGroup is PhysicalPersonTypeConsts.IP, and this holds in service
                // group 11 too.
                if (statement.PhysicalPersonGroup != PhysicalPersonTypeConsts.IP)
                {
                    if (!statement.PhysicalBirthDate.HasValue)
                    {
                        return "Проведение операции невозможно. Отсутствует дата рождения физического лица.";
                    }
                }
            }
            else
            {
                // For a juridical person only the INN is required; whitespace counts as missing.
                if (string.IsNullOrWhiteSpace(statement.JuridicalInn))
                {
                    return "Проведение операции невозможно. Отсутствует ИНН юридического лица.";
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Upper-cases with ToUpper, which uses the current culture's casing rules; null passes
        /// through as null instead of throwing.
        /// </summary>
        public static string UpRegister(string lowRegisterString)
        {
            if (lowRegisterString == null)
            {
                return null;
            }
            return lowRegisterString.ToUpper();
        }


        /// <summary>
        /// Collapses the argument's per-category flags (plain, theory and practice) into distinct
        /// labels in a fixed order: AI, AII, AIII, AIV, B, C, D, E, F, then 'ПДД' and 'Эл.пр.'.
        /// Each label is added once however many of its flags are true, because every add first
        /// checks Contains. Example: TheoryBSafeExploitation, PracticeB and PracticeC true give
        /// ["B", "C"]. Only an explicit true counts.
        /// </summary>
        public static List<string> ConvertBoolCaterogiesToList(ICheckCategoryArgument listArgument)
        {
            List<string> categories = new List<string>();
            // Within each category the plain, theory and practice flags all lead to the same
            // label, so any one of them is enough.
            if (listArgument.AI == true && !categories.Contains("AI"))
            {
                categories.Add("AI");
            }
            if (listArgument.TheoryAI == true && !categories.Contains("AI"))
            {
                categories.Add("AI");
            }
            if (listArgument.PracticeAI == true && !categories.Contains("AI"))
            {
                categories.Add("AI");
            }
            if (listArgument.AII == true && !categories.Contains("AII"))
            {
                categories.Add("AII");
            }
            if (listArgument.TheoryAII == true && !categories.Contains("AII"))
            {
                categories.Add("AII");
            }
            if (listArgument.PracticeAII == true && !categories.Contains("AII"))
            {
                categories.Add("AII");
            }
            if (listArgument.AIII == true && !categories.Contains("AIII"))
            {
                categories.Add("AIII");
            }
            if (listArgument.TheoryAIII == true && !categories.Contains("AIII"))
            {
                categories.Add("AIII");
            }
            if (listArgument.PracticeAIII == true && !categories.Contains("AIII"))
            {
                categories.Add("AIII");
            }
            if (listArgument.AIV == true && !categories.Contains("AIV"))
            {
                categories.Add("AIV");
            }
            if (listArgument.TheoryAIV == true && !categories.Contains("AIV"))
            {
                categories.Add("AIV");
            }
            if (listArgument.PracticeAIV == true && !categories.Contains("AIV"))
            {
                categories.Add("AIV");
            }
            // For B through F the theory part is split into the OperationOfCar and
            // SafeExploitation flags, so each of these categories has four flags, against three
            // for the A categories.
            if (listArgument.B == true && !categories.Contains("B"))
            {
                categories.Add("B");
            }
            if (listArgument.TheoryBOperationOfCar == true && !categories.Contains("B"))
            {
                categories.Add("B");
            }
            if (listArgument.TheoryBSafeExploitation == true && !categories.Contains("B"))
            {
                categories.Add("B");
            }
            if (listArgument.PracticeB == true && !categories.Contains("B"))
            {
                categories.Add("B");
            }
            if (listArgument.C == true && !categories.Contains("C"))
            {
                categories.Add("C");
            }
            if (listArgument.TheoryCOperationOfCar == true && !categories.Contains("C"))
            {
                categories.Add("C");
            }
            if (listArgument.TheoryCSafeExploitation == true && !categories.Contains("C"))
            {
                categories.Add("C");
            }
            if (listArgument.PracticeC == true && !categories.Contains("C"))
            {
                categories.Add("C");
            }
            if (listArgument.D == true && !categories.Contains("D"))
            {
                categories.Add("D");
            }
            if (listArgument.TheoryDOperationOfCar == true && !categories.Contains("D"))
            {
                categories.Add("D");
            }
            if (listArgument.TheoryDSafeExploitation == true && !categories.Contains("D"))
            {
                categories.Add("D");
            }
            if (listArgument.PracticeD == true && !categories.Contains("D"))
            {
                categories.Add("D");
            }
            if (listArgument.E == true && !categories.Contains("E"))
            {
                categories.Add("E");
            }
            if (listArgument.TheoryEOperationOfCar == true && !categories.Contains("E"))
            {
                categories.Add("E");
            }
            if (listArgument.TheoryESafeExploitation == true && !categories.Contains("E"))
            {
                categories.Add("E");
            }
            if (listArgument.PracticeE == true && !categories.Contains("E"))
            {
                categories.Add("E");
            }
            if (listArgument.F == true && !categories.Contains("F"))
            {
                categories.Add("F");
            }
            if (listArgument.TheoryFOperationOfCar == true && !categories.Contains("F"))
            {
                categories.Add("F");
            }
            if (listArgument.TheoryFSafeExploitation == true && !categories.Contains("F"))
            {
                categories.Add("F");
            }
            if (listArgument.PracticeF == true && !categories.Contains("F"))
            {
                categories.Add("F");
            }
            // These two labels have no plain flag: 'ПДД' comes only from TheoryPDD and 'Эл.пр.'
            // from either electric-drive flag.
            if (listArgument.TheoryPDD == true && !categories.Contains("ПДД"))
            {
                categories.Add("ПДД");
            }
            if (listArgument.TheoryElectricDrive == true && !categories.Contains("Эл.пр."))
            {
                categories.Add("Эл.пр.");
            }
            if (listArgument.PracticeElectricDrive == true && !categories.Contains("Эл.пр."))
            {
                categories.Add("Эл.пр.");
            }
            return categories;
        }

        /// <summary>
        /// Looks for register certificates of the same person, matched by normalised full name and
        /// exact birth date, and reports whether any of them already holds a category requested in
        /// the argument. The response holds a matching certificate's id, a message, and a result
        /// type that is Error when a category is found and Ok when none is.
        /// </summary>
        public static CheckBaseResponse CheckCategoryAvailability(CheckCategoryEPGUArgument argument)
        {
            // fullNameCategories collects the category strings of all found certificates;
            // isCategory records whether any requested label was found in them.
            string fullNameCategories = string.Empty;
            bool isCategory = false;
            // Builds the comparison key by joining surname, first name and middle name with
            // spaces, stripping quotes, apostrophes, '*', '(', ')', '-', '_', '#' and spaces, then
            // upper-casing. Example: surname 'Ab-Cd', first name 'Ef' and a null middle name give
            // 'ABCDEF'. A null Surname gives a null key.
            string fullName = argument.Surname == null ? null : (argument.Surname + " " + argument.FirstName + " " + argument.MiddleName).Replace("\"", "").Replace("'", "").Replace("*", "").Replace("(", "").Replace(")", "").Replace("-", "").Replace("_", "").Replace("#", "").Replace(" ", "").ToUpper();

            using (UnitOfWork uow = new UnitOfWork())
            {
                // The SQL strips the same characters from Fullname and upper-cases it, so both
                // sides compare in one form. {0} receives the key and {1} receives null, so the
                // ISNULL keeps rows of every inspectorate. The rows are filtered again in memory
                // on the name and on an exact birth-date match.
                List<FoundPersonCert> FoundPersons = uow.ExecuteQuery<FoundPersonCert>(@"Select id, Categories, NameNew, BirthDate from (
                                Select id, Categories,UPPER(
                                REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(Fullname,' ',''),'#',''),'_',''),'-',''),')',''),'(',''),'*',''),'""',''),'''','')) as NameNew,
                                BirthDate
                            from vwRegisterCertificate where Inspectorate_Id=ISNULL({1},Inspectorate_Id)) p
                            where p.NameNew={0}", fullName, null).ToList().Where(x => x.NameNew == fullName && x.BirthDate == argument.BirthDate).ToList();


                // With no certificates found, fullNameCategories stays empty and the loop below
                // cannot match, so the result is Ok with a null id.
                if (FoundPersons.Count > 0)
                {
                    foreach (var item in FoundPersons)
                    {
                        // Each certificate's categories are appended with a trailing comma, e.g.
                        // 'B,C' and 'D' give 'B,C,D,'. A certificate with null Categories adds
                        // only a comma.
                        fullNameCategories += item.Categories;
                        fullNameCategories += ",";
                    }
                }
                List<string> categories = ConvertBoolCaterogiesToList(argument);
                string searchCategory = null;
                // Requested labels are tried in the order ConvertBoolCaterogiesToList returns
                // them, and the first found stops the search. The trailing comma keeps 'AI' from
                // matching the start of 'AII,'.
                foreach (var item in categories)
                {
                    if (!string.IsNullOrEmpty(fullNameCategories) && fullNameCategories.Contains(item + ","))
                    {
                        isCategory = true;
                        searchCategory = item;
                        break;
                    }

                }

                // id ends as the last found certificate whose own categories contain
                // searchCategory, so with several matches the later one wins. It stays null when
                // no requested category was found.
                long? id = null;
                foreach (var item in FoundPersons)
                {
                    if (isCategory && !string.IsNullOrEmpty(item.Categories) && (item.Categories + ",").Contains(searchCategory + ","))
                    {
                        id = item.Id;
                    }
                }

                // The messages mean "certificate with this category found" and "no certificates
                // with these categories found"; a found category gives QueryResultTypes.Error.
                return new CheckBaseResponse(id, isCategory ? "Найдено удостоверение с данной категорией" : "Удостоверений с данными категориями не найдено", isCategory ? (byte)QueryResultTypes.Error : (byte)QueryResultTypes.Ok);
            }
        }

        /// <summary>
        /// Records the outcome of a USMT check in the related portal statement. When no message is
        /// passed it is loaded by pguId; with neither, nothing happens. Event R04 (or EventType_Id
        /// 4) updates a certificate-issue statement, R01 (or EventType_Id 1) a car-registration
        /// statement, and other events are ignored. Status 1 goes with the processing text, 3 with
        /// errors and with found disqualifications, registrations or certificates, and 2 with every
        /// other outcome, including missing data. Each result text ends with '#' and the message
        /// id.
        /// </summary>
        public static void SetUSMTEPGUStatement(string pguId, USMTInformationMessage usmt = null)
        {
            try
            {
                using (UnitOfWork uow = new UnitOfWork())
                {
                    // A passed message takes priority; pguId is used only to load one when none is
                    // given.
                    if (usmt == null && pguId != null)
                    {
                        usmt = new USMTInformationMessageDAO(uow).GetByPguId(pguId);
                    }

                    // A message that is neither passed nor found for pguId leaves every statement
                    // unchanged and saves nothing.
                    if (usmt != null)
                    {
                        bool isError = false;

                        bool isSentMessage = false;
                        // ResultText is compared with these error texts ignoring case under the
                        // current culture. A separate match with 'Сообщение принято' marks the
                        // message as accepted.
                        var statusList = new List<string>
                        {
                            "Ошибка при обработке сообщения",
                            "Отказано обработки",
                            "Ошибка",
                            "Отказ в приёме сообщения",
                            "Ошибка получения результата",
                        };
                        // A blank ResultText leaves both flags false, so the outcome then depends
                        // on MessageId and the parsed reply.
                        if (!string.IsNullOrWhiteSpace(usmt.ResultText))
                        {

                            if (statusList.Exists(x => string.Equals(usmt.ResultText, x, StringComparison.CurrentCultureIgnoreCase)))
                            {
                                isError = true;
                            }
                            if (string.Equals(usmt.ResultText, "Сообщение принято", StringComparison.CurrentCultureIgnoreCase))
                            {
                                isSentMessage = true;
                            }
                        }

                        // R04 is tested first, so a message that passes both event tests is
                        // handled as R04.
                        if (string.Equals(usmt.ResultEventType, "R04", StringComparison.CurrentCultureIgnoreCase) || usmt.EventType_Id == 4)
                        {
                            // The message id is embedded after '#' in every text written below, so
                            // a text can be traced to the message that produced it.
                            var usmtId = usmt.Id;
                            // The certificate-issue statement is found by the message's own PguId,
                            // which need not equal the pguId argument when a message is passed in.
                            var statement = new EPGUCertificateIssueStatementDAO(uow).GetByPguId(usmt.PguId);
                            if (statement != null)
                            {
                                if (isError)
                                {
                                    // An error overwrites any earlier result: message 42 gives
                                    // 'Ошибка#42' with status 3.
                                    statement.RequestResultUSMT = $"Ошибка#{usmtId}";
                                    statement.RequestStatusCodeUSMT = 3;
                                }
                                else
                                {
                                    // A message marked as accepted, or one without a MessageId, is
                                    // only recorded as accepted for processing, and the reply XML
                                    // is not parsed.
                                    if (isSentMessage || usmt.MessageId == null)
                                    {
                                        var actualTextStatus = $"Запрос принят в обработку#{usmtId}";
                                        // The assignment is skipped when the same text, compared
                                        // ignoring case, and code 1 are already stored.
                                        if (!(string.Equals(statement.RequestResultUSMT, actualTextStatus, StringComparison.CurrentCultureIgnoreCase) && statement.RequestStatusCodeUSMT == 1))
                                        {
                                            statement.RequestResultUSMT = actualTextStatus;
                                            statement.RequestStatusCodeUSMT = 1;
                                        }
                                    }
                                    else
                                    {
                                        // isExistLishenieInYourRegiont is set whenever a more
                                        // specific text has been written, so the default text at
                                        // the end is not applied over it.
                                        var isExistLishenieInYourRegiont = false;
                                        var isDisqualified = false;

                                        // ResultXml is parsed and cast to T_R04; the reply's
                                        // disqualification flag and category flags then decide the
                                        // text.
                                        var messageR04 = (T_R04)new USMTQueryInfo().GetMessageForResultXML(usmt.ResultXml);
                                        var bodyR04 = messageR04.Body;
                                        T_Body_R04CertificateInformation certificateInformation = null;
                                        if (bodyR04 != null)
                                        {
                                            // A reply with no body leaves certificateInformation
                                            // null, which leads to the missing-data text below.
                                            certificateInformation = messageR04.Body.CertificateInformation;
                                        }

                                        if (certificateInformation != null)
                                        {
                                            // A disqualification writes status 3 and its own text.
                                            // The category check below can replace that text with
                                            // a longer one that names both findings.
                                            if (certificateInformation.IS_DISQUALIFIED)
                                            {
                                                isExistLishenieInYourRegiont = true;
                                                isDisqualified = true;

                                                // The text means "an active disqualification
                                                // exists"; if no requested category is found, this
                                                // text stays as the result.
                                                statement.RequestResultUSMT = $"Есть действующее лишение#{usmtId}";
                                                statement.RequestStatusCodeUSMT = 3;
                                            }
                                            // For 'CertificateIssueChange' only the
                                            // disqualification counts; category matches are
                                            // checked for every other service.
                                            if (statement.ServiceCode != "CertificateIssueChange")
                                            {
                                                if (certificateInformation.IS_CATEGORY_A1
                                                       || certificateInformation.IS_CATEGORY_A2
                                                           || certificateInformation.IS_CATEGORY_A3
                                                               || certificateInformation.IS_CATEGORY_A4
                                                                   || certificateInformation.IS_CATEGORY_B
                                                                       || certificateInformation.IS_CATEGORY_C
                                                                           || certificateInformation.IS_CATEGORY_D
                                                                               || certificateInformation.IS_CATEGORY_E
                                                                                   || certificateInformation.IS_CATEGORY_F)
                                                {
                                                    // A category is listed only when the certificate
                                                    // holds it and the statement requests its theory or
                                                    // practice part. Example: IS_CATEGORY_B with
                                                    // PracticeB true adds 'B', while IS_CATEGORY_C with
                                                    // no C flags adds nothing.
                                                    var catList = new List<string>();
                                                    if (certificateInformation.IS_CATEGORY_A1)
                                                    {
                                                        if (statement.TheoryAI == true || statement.PracticeAI == true)
                                                        {
                                                            catList.Add("AI");
                                                        }
                                                    }
                                                    if (certificateInformation.IS_CATEGORY_A2)
                                                    {
                                                        if (statement.TheoryAII == true || statement.PracticeAII == true)
                                                        {
                                                            catList.Add("AII");
                                                        }
                                                    }
                                                    if (certificateInformation.IS_CATEGORY_A3)
                                                    {
                                                        if (statement.TheoryAIII == true || statement.PracticeAIII == true)
                                                        {
                                                            catList.Add("AIII");
                                                        }
                                                    }
                                                    if (certificateInformation.IS_CATEGORY_A4)
                                                    {
                                                        if (statement.TheoryAIV == true || statement.PracticeAIV == true)
                                                        {
                                                            catList.Add("AIV");
                                                        }
                                                    }
                                                    if (certificateInformation.IS_CATEGORY_B)
                                                    {
                                                        if (statement.TheoryBOperationOfCar == true || statement.TheoryBSafeExploitation == true || statement.PracticeB == true)
                                                        {
                                                            catList.Add("B");
                                                        }
                                                    }
                                                    if (certificateInformation.IS_CATEGORY_C)
                                                    {
                                                        if (statement.TheoryCOperationOfCar == true || statement.TheoryCSafeExploitation == true || statement.PracticeC == true)
                                                        {
                                                            catList.Add("C");
                                                        }
                                                    }
                                                    if (certificateInformation.IS_CATEGORY_D)
                                                    {
                                                        if (statement.TheoryDOperationOfCar == true || statement.TheoryDSafeExploitation == true || statement.PracticeD == true)
                                                        {
                                                            catList.Add("D");
                                                        }
                                                    }
                                                    if (certificateInformation.IS_CATEGORY_E)
                                                    {
                                                        if (statement.TheoryEOperationOfCar == true || statement.TheoryESafeExploitation == true || statement.PracticeE == true)
                                                        {
                                                            catList.Add("E");
                                                        }
                                                    }
                                                    if (certificateInformation.IS_CATEGORY_F)
                                                    {
                                                        if (statement.TheoryFOperationOfCar == true || statement.TheoryFSafeExploitation == true || statement.PracticeF == true)
                                                        {
                                                            catList.Add("F");
                                                        }
                                                    }

                                                    // catLine joins the labels with commas, e.g. 'B,C'.
                                                    // An empty line leaves the earlier text and status
                                                    // as they were.
                                                    var catLine = string.Join(",", catList);
                                                    if (!string.IsNullOrWhiteSpace(catLine))
                                                    {
                                                        if (isDisqualified)
                                                        {
                                                            statement.RequestResultUSMT = $"Есть действующее лишение. Есть действующее удостоверение данной категории ({catLine})#{usmtId}";
                                                        }
                                                        else
                                                        {
                                                            statement.RequestResultUSMT = $"Есть действующее удостоверение данной категории ({catLine})#{usmtId}";
                                                        }
                                                        statement.RequestStatusCodeUSMT = 3;
                                                        // A matching category is a conflict like a
                                                        // disqualification, so the flag stops the default
                                                        // text from replacing this one.
                                                        isExistLishenieInYourRegiont = true;

                                                    }

                                                    // The list is not used after this point.
                                                    catList = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A reply with no certificate information is recorded
                                            // as 'Данные отсутствуют' (no data) with status 2. The
                                            // flag keeps the default text below from overwriting
                                            // it.
                                            isExistLishenieInYourRegiont = true;

                                            statement.RequestResultUSMT = $"Данные отсутствуют#{usmtId}";
                                            statement.RequestStatusCodeUSMT = 2;
                                        }
                                        // When nothing blocking was found, the text says there are
                                        // no disqualifications and, except for
                                        // 'CertificateIssueChange', no certificates of the
                                        // requested categories; status is 2.
                                        if (!isExistLishenieInYourRegiont)
                                        {
                                            if (statement.ServiceCode != "CertificateIssueChange")
                                            {
                                                statement.RequestResultUSMT = $"Отсутствуют лишения и удостоверения данных категорий#{usmtId}";
                                            }
                                            else
                                            {
                                                statement.RequestResultUSMT = $"Отсутствуют лишения#{usmtId}";
                                            }
                                            statement.RequestStatusCodeUSMT = 2;
                                        }
                                    }
                                }
                                // Saves within this UnitOfWork through SaveChangesWithoutCheck;
                                // nothing is saved when no statement is found.
                                uow.SaveChangesWithoutCheck();
                            }
                        }

                        else if (string.Equals(usmt.ResultEventType, "R01", StringComparison.CurrentCultureIgnoreCase) || usmt.EventType_Id == 1)
                        {
                            var usmtId = usmt.Id;
                            // The car-registration statement is found by the message's own PguId,
                            // as in the R04 branch.
                            var statement = new EPGUCarRegistrationStatementDAO(uow).GetByPguId(usmt.PguId);
                            if (statement != null)
                            {
                                if (isError)
                                {
                                    // A '?' in the stored text marks the multi-request form:
                                    // '&'-separated segments shaped 'text#id?type', one per USMT
                                    // request. FindCarInCars returns this message's segment and
                                    // reports whether other segments hold an error or are still
                                    // processing, and only that segment is rewritten. Example for
                                    // message 7: segments for ids 7 and 9, with 9 typed GotError,
                                    // turn segment 7 into 'Ошибка#7?' plus the GotError number;
                                    // status becomes 3.
                                    if (statement.RequestResultUSMT.IndexOf("?") != -1)
                                    {
                                        bool hasErrors; bool hasProcessing;
                                        var resultRegion = FindCarInCars(statement.RequestResultUSMT, usmtId, out hasErrors, out hasProcessing);
                                        // The new segment keeps whatever came before 'Запрос
                                        // принят в обработку' in the old one, drops that phrase
                                        // and everything after it, then appends the new text, the
                                        // id and the UsmtTypes number. The status is 1 while
                                        // another segment is still processing, otherwise 3.
                                        var actualText = (resultRegion.IndexOf("Запрос принят в обработку") != -1 ? resultRegion.Substring(0, resultRegion.IndexOf("Запрос принят в обработку")) : "") + $"Ошибка#{usmtId}?{((byte)UsmtTypes.GotError).ToString()}";
                                        statement.RequestResultUSMT = statement.RequestResultUSMT.Replace(resultRegion, actualText);
                                        statement.RequestStatusCodeUSMT = hasProcessing ? 1 : 3;
                                    }
                                    else
                                    {
                                        // Without the segmented form the whole text is replaced,
                                        // as in the R04 branch.
                                        statement.RequestResultUSMT = $"Ошибка#{usmtId}";
                                        statement.RequestStatusCodeUSMT = 3;
                                    }
                                }
                                else
                                {
                                    if (isSentMessage || usmt.MessageId == null)
                                    {
                                        // In the segmented form, an accepted message rewrites only
                                        // its own segment as processing, and the status becomes 1
                                        // whatever the other segments hold.
                                        if (statement.RequestResultUSMT.IndexOf("?") != -1)
                                        {
                                            bool hasErrors; bool hasProcessing;
                                            var resultRegion = FindCarInCars(statement.RequestResultUSMT, usmtId, out hasErrors, out hasProcessing);
                                            // The segment is rewritten with the processing text
                                            // and UsmtTypes.IsProcessing, so later calls for other
                                            // ids see this request as still processing.
                                            var actualText = (resultRegion.IndexOf("Запрос принят в обработку") != -1 ? resultRegion.Substring(0, resultRegion.IndexOf("Запрос принят в обработку")) : "") + $"Запрос принят в обработку#{usmtId}?{((byte)UsmtTypes.IsProcessing).ToString()}";
                                            statement.RequestResultUSMT = statement.RequestResultUSMT.Replace(resultRegion, actualText);
                                            statement.RequestStatusCodeUSMT = 1;

                                        }
                                        else
                                        {
                                            // Same idempotent write as in the R04 branch: it is
                                            // skipped when the text and code 1 are already
                                            // present.
                                            var actualTextStatus = $"Запрос принят в обработку#{usmtId}";
                                            if (!(string.Equals(statement.RequestResultUSMT, actualTextStatus, StringComparison.CurrentCultureIgnoreCase) && statement.RequestStatusCodeUSMT == 1))
                                            {
                                                statement.RequestResultUSMT = actualTextStatus;
                                                statement.RequestStatusCodeUSMT = 1;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The reply is parsed and cast to T_R01. Its registration
                                        // information decides whether the car counts as registered
                                        // in another region.
                                        var bodyR01 = ((T_R01)new USMTQueryInfo().GetMessageForResultXML(usmt.ResultXml)).Body;
                                        T_Body_R01RegistrationInformation registrationInformation = null;
                                        if (bodyR01 != null)
                                        {
                                            registrationInformation = bodyR01.RegistrationInformation;
                                        }

                                        if (registrationInformation != null)
                                        {
                                            // isAutoface is true for the listed registration
                                            // service codes. It only changes the wording when the
                                            // car is deregistered in another region.
                                            var isAutoface = false;
                                            if (statement.ServiceCode == "CarRegistrationMain"
                                                || statement.ServiceCode == "CarRegistrationLeasing"
                                                    || statement.ServiceCode == "TempCarRegistration"
                                                        || statement.ServiceCode == "CarRegistrationArmy"
                                                            || statement.ServiceCode == "CarRegistrationUsed"
                                                                || statement.ServiceCode == "CarRegistrationNew"
                                                                    || statement.ServiceCode == "CarRegistrationJudgement"
                                                                        || statement.ServiceCode == "CarRegistrationDuplicateGRZ"
                                                                            || statement.ServiceCode == "CarRegistrationHistory"
                                                                                || statement.ServiceCode == "CarReferenceDeregistration"
                                                                                    || statement.ServiceCode == "CarRegistrationMainWithInspection")
                                            {
                                                isAutoface = true;
                                            }


                                            // A registration region equal to Current.RegionCode
                                            // counts as "not found in other regions". A single
                                            // request gets status 2. In the segmented form the
                                            // status is 1 if another request is processing, else 3
                                            // if another has an error, else 2.
                                            if (registrationInformation.REGISTRATION_REGION_CODE == Current.RegionCode)
                                            {
                                                var requestResult = statement.RequestResultUSMT;
                                                // requestResult is the stored text before any
                                                // change; the '?' test chooses between rewriting one
                                                // segment and replacing the whole text.
                                                if (requestResult.IndexOf("?") != -1)
                                                {
                                                    bool hasErrors; bool hasProcessing;
                                                    var resultRegion = FindCarInCars(requestResult, usmtId, out hasErrors, out hasProcessing);
                                                    // The segment is typed UsmtTypes.NotFound, so this
                                                    // request counts neither as an error nor as
                                                    // processing for later calls.
                                                    var actualText = (resultRegion.IndexOf("Запрос принят в обработку") != -1 ? resultRegion.Substring(0, resultRegion.IndexOf("Запрос принят в обработку")) : "") + $"Машина не найдена на учете в других регионах#{usmtId}?{((byte)UsmtTypes.NotFound).ToString()}";
                                                    statement.RequestResultUSMT = statement.RequestResultUSMT.Replace(resultRegion, actualText);
                                                    statement.RequestStatusCodeUSMT = hasProcessing ? 1 : hasErrors ? 3 : 2;
                                                }
                                                else
                                                {
                                                    statement.RequestResultUSMT = $"Машина не найдена на учете в других регионах#{usmtId}";
                                                    statement.RequestStatusCodeUSMT = 2;
                                                }
                                            }
                                            else
                                            {
                                                // An active registration in another region
                                                // (REGISTRATION_STATUS true) is a conflict with
                                                // status 3, or 1 while another segment is still
                                                // processing. Errors in other segments do not change
                                                // it.
                                                if (registrationInformation.REGISTRATION_STATUS == true)
                                                {
                                                    var requestResult = statement.RequestResultUSMT;
                                                    if (requestResult.IndexOf("?") != -1)
                                                    {
                                                        bool hasErrors; bool hasProcessing;

                                                        var resultRegion = FindCarInCars(requestResult, usmtId, out hasErrors, out hasProcessing);
                                                        // The segment is typed UsmtTypes.FoundOut, which
                                                        // FindCarInCars counts neither as an error nor as
                                                        // processing.
                                                        var actualText = (resultRegion.IndexOf("Запрос принят в обработку") != -1 ? resultRegion.Substring(0, resultRegion.IndexOf("Запрос принят в обработку")) : "") + $"Машина найдена на учете в другом регионе#{usmtId}?{((byte)UsmtTypes.FoundOut).ToString()}";
                                                        statement.RequestResultUSMT = statement.RequestResultUSMT.Replace(resultRegion, actualText);
                                                        statement.RequestStatusCodeUSMT = hasProcessing ? 1 : 3;
                                                    }
                                                    else
                                                    {
                                                        statement.RequestResultUSMT = $"Машина найдена на учете в другом регионе#{usmtId}";
                                                        statement.RequestStatusCodeUSMT = 3;
                                                    }
                                                }
                                                else
                                                {
                                                    // An inactive registration elsewhere reads as
                                                    // "deregistered in another region" for isAutoface
                                                    // codes and "not found in other regions" for the
                                                    // rest. Both use NotFound, and the status follows
                                                    // the same 1, then 3, then 2 order of precedence as
                                                    // the other not-found cases.
                                                    var requestResult = statement.RequestResultUSMT;
                                                    if (requestResult.IndexOf("?") != -1)
                                                    {
                                                        bool hasErrors; bool hasProcessing;
                                                        var resultRegion = FindCarInCars(requestResult, usmtId, out hasErrors, out hasProcessing);

                                                        string actualText;

                                                        // Only the wording depends on isAutoface; the
                                                        // segment type is NotFound either way.
                                                        if (isAutoface)
                                                        {
                                                            actualText = (resultRegion.IndexOf("Запрос принят в обработку") != -1 ? resultRegion.Substring(0, resultRegion.IndexOf("Запрос принят в обработку")) : "") + $"Машина снята с учета в другом регионе#{usmtId}?{((byte)UsmtTypes.NotFound).ToString()}";
                                                        }
                                                        else
                                                        {
                                                            actualText = (resultRegion.IndexOf("Запрос принят в обработку") != -1 ? resultRegion.Substring(0, resultRegion.IndexOf("Запрос принят в обработку")) : "") + $"Машина не найдена на учете в других регионах#{usmtId}?{((byte)UsmtTypes.NotFound).ToString()}";
                                                        }

                                                        statement.RequestResultUSMT = statement.RequestResultUSMT.Replace(resultRegion, actualText);
                                                        statement.RequestStatusCodeUSMT = hasProcessing ? 1 : hasErrors ? 3 : 2;
                                                    }
                                                    else
                                                    {
                                                        if (isAutoface)
                                                        {
                                                            statement.RequestResultUSMT = $"Машина снята с учета в другом регионе#{usmtId}";
                                                        }
                                                        else
                                                        {
                                                            statement.RequestResultUSMT = $"Машина не найдена на учете в других регионах#{usmtId}";
                                                        }
                                                        statement.RequestStatusCodeUSMT = 2;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // With no registration information the result is "car
                                            // not found in other regions", with the same status
                                            // precedence as the other not-found cases.
                                            var requestResult = statement.RequestResultUSMT;
                                            if (requestResult.IndexOf("?") != -1)
                                            {
                                                bool hasErrors; bool hasProcessing;
                                                var resultRegion = FindCarInCars(requestResult, usmtId, out hasErrors, out hasProcessing);
                                                var actualText = (resultRegion.IndexOf("Запрос принят в обработку") != -1 ? resultRegion.Substring(0, resultRegion.IndexOf("Запрос принят в обработку")) : "") + $"Машина не найдена в других регионах#{usmtId}?{((byte)UsmtTypes.NotFound).ToString()}";
                                                statement.RequestResultUSMT = statement.RequestResultUSMT.Replace(resultRegion, actualText);
                                                statement.RequestStatusCodeUSMT = hasProcessing ? 1 : hasErrors ? 3 : 2;
                                            }
                                            else
                                            {
                                                statement.RequestResultUSMT = $"Машина не найдена в других регионах#{usmtId}";
                                                statement.RequestStatusCodeUSMT = 2;
                                            }
                                        }
                                    }
                                }

                                // Saves within this UnitOfWork; a missing statement means no save.
                                uow.SaveChangesWithoutCheck();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The wrapper message means "error saving the USMT check result into the EPGU
                // statement". It appends ExceptionHelper.GetFullMessage of the cause and keeps the
                // cause as InnerException.
                throw new Exception($"Возникла ошибка при сохранении результата обработки проверки по УСМТ в заявление ЕПГУ. {IS.DaldeNia.Platform.Common.ExceptionHelper.GetFullMessage(e)}", e);
            }
        }

        /// <summary>
        /// Splits the stored result on '&amp;' and returns the last segment containing
        /// '#&lt;usmtId&gt;?', or null when none does or the input is null or empty. For every
        /// other segment it reads the number after its first '?' with Convert.ToByte, setting
        /// hasErrors for UsmtTypes.GotError and hasProcessing for UsmtTypes.IsProcessing. Example:
        /// for id 12 with segments for ids 12 and 5, the id-12 segment is returned and only the
        /// id-5 segment's type is read.
        /// </summary>
        private static string FindCarInCars(string requestResult, long usmtId, out bool hasErrors, out bool hasProcessing)
        {
            string resultRegion = null;
            // Both flags start false, so a result with only this message's segment reports no
            // errors and no processing.
            hasErrors = false; hasProcessing = false;
            if (!string.IsNullOrEmpty(requestResult))
            {
                // Each '&' starts a new request segment; a text without '&' forms one segment.
                string[] resultRegions = requestResult.Split(new char[] { '&' });
                foreach (var item in resultRegions)
                {
                    // The leading '#' and trailing '?' keep id 12 from matching a segment for id
                    // 112 or 123.
                    if (item.IndexOf("#" + usmtId + "?") != -1)
                    {
                        resultRegion = item;
                    }
                    else
                    {
                        // Every other segment must end, after its first '?', in a number
                        // Convert.ToByte can read, or the conversion throws.
                        var type = Convert.ToByte(item.Substring(item.IndexOf("?") + 1));
                        if (type == (byte)UsmtTypes.GotError)
                        {
                            hasErrors = true;
                        }
                        if (type == (byte)UsmtTypes.IsProcessing)
                        {
                            hasProcessing = true;
                        }
                    }

                }
            }
            return resultRegion;
        }

        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        public static string SetResultText900(string resultText)
        {
            return resultText;
        }

        /// <summary>
        /// With no UnitOfWork passed, opens one, updates the statement and saves. With one passed,
        /// only changes the tracked statement and leaves saving to the caller.
        /// </summary>
        public static void SetSlotDateTimeByPguId(string pguId, DateTime? slotDateTime, UnitOfWork unitOfWork = null)
        {
            if (unitOfWork == null)
            {
                using (UnitOfWork uow = new UnitOfWork())
                {
                    SetSlotDateTime(pguId, slotDateTime, uow);
                    // SaveChanges runs only here, inside the UnitOfWork this method created.
                    uow.SaveChanges();
                }
            }
            else
            {
                SetSlotDateTime(pguId, slotDateTime, unitOfWork);
            }
        }


        /// <summary>
        /// Reads the service group from the statement view and writes SlotDatetime on the statement
        /// from the matching DAO, using the same group numbers as
        /// GetEPGUStatementByPguIdAndServiceGroup. An unknown pguId or a group outside 1 to 11
        /// changes nothing. For a known group the statement must exist, because its property is set
        /// directly.
        /// </summary>
        private static void SetSlotDateTime(string pguId, DateTime? slotDateTime, UnitOfWork uow)
        {
            EPGUStatementView epguStatementView = new EPGUStatementViewDAO(uow).GetByPguId(pguId);

            if (epguStatementView != null)
            {
                // The switch has no default, so an unlisted group leaves every statement
                // unchanged.
                switch (epguStatementView.ServiceGroup)
                {
                    case 1:
                        new EPGUCarRegistrationStatementDAO(uow).GetByPguId(pguId).SlotDatetime = slotDateTime;
                        break;
                    case 2:
                        new EPGUCarCheckupStatementDAO(uow).GetByPguId(pguId).SlotDatetime = slotDateTime;
                        break;
                    case 3:
                        new EPGUMortgageStatementDAO(uow).GetByPguId(pguId).SlotDatetime = slotDateTime;
                        break;
                    case 4:
                        new EPGUCertificateIssueStatementDAO(uow).GetByPguId(pguId).SlotDatetime = slotDateTime;
                        break;
                    case 5:
                        new EPGUTimeResolutionIssueStatementDAO(uow).GetByPguId(pguId).SlotDatetime = slotDateTime;
                        break;
                    case 6:
                        new EPGUTempCertificateIssueStatementDAO(uow).GetByPguId(pguId).SlotDatetime = slotDateTime;
                        break;
                    case 7:
                        new EPGUEducationLicenseStatementDAO(uow).GetByPguId(pguId).SlotDatetime = slotDateTime;
                        break;
                    case 8:
                        new EPGUTechnicalEstimationDAO(uow).GetByPguId(pguId).SlotDatetime = slotDateTime;
                        break;
                    case 9:
                        new EPGUPretentionComissionDAO(uow).GetByPguId(pguId).SlotDatetime = slotDateTime;
                        break;
                    case 10:
                        new EPGUIssueBlankToManufacturerDAO(uow).GetByPguId(pguId).SlotDatetime = slotDateTime;
                        break;
                    case 11:
                        new EPGUAttractionStatementDAO(uow).GetByPguId(pguId).SlotDatetime = slotDateTime;
                        break;
                }
            }
        }

        /// <summary>
        /// Handles only service groups 1 and 2; other groups and an unknown pguId are left
        /// unchanged. The address is always written, and saving is left to the caller's UnitOfWork.
        /// Example: Inspectorate 5 with code 5 keeps ResponsibleInspector_Id; code 7 sets
        /// Inspectorate to 7 and clears the inspector.
        /// </summary>
        public static void SetAddressOfInspectionBySlotDateTime(string pguId, string addressOfInspection, UnitOfWork uow, int? code)
        {
            EPGUStatementView epguStatementView = new EPGUStatementViewDAO(uow).GetByPguId(pguId);

            if (epguStatementView != null)
            {
                switch (epguStatementView.ServiceGroup)
                {
                    case 1:
                        EPGUCarRegistrationStatement statementRegistration = new EPGUCarRegistrationStatementDAO(uow).GetByPguId(pguId);
                        statementRegistration.AddressOfInspection = addressOfInspection;

                        // A changed inspectorate moves the statement and clears its responsible
                        // inspector. Re-sending the same code keeps the assigned inspector.
                        if (statementRegistration.Inspectorate != code)
                        {
                            statementRegistration.Inspectorate = code;
                            statementRegistration.ResponsibleInspector_Id = null;
                        }
                        break;
                    case 2:
                        EPGUCarCheckupStatement statementCheckup = new EPGUCarCheckupStatementDAO(uow).GetByPguId(pguId);
                        statementCheckup.AddressOfInspection = addressOfInspection;

                        if (statementCheckup.Inspectorate != code)
                        {
                            statementCheckup.Inspectorate = code;
                            statementCheckup.ResponsibleInspector_Id = null;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Row shape for the raw query in CheckCategoryAvailability; the query selects columns
        /// named id, Categories, NameNew and BirthDate.
        /// </summary>
        private class FoundPersonCert
        {
            public long? Id { get; set; }

            public string NameNew { get; set; }

            public DateTime? BirthDate { get; set; }

            public string Categories { get; set; }
        }
    }
}
