/*
 * Tests drive the administrative violation business logic against the in-memory unit of work and
 * the logged-in inspector set up by the base class. Each test stores entities through Store,
 * builds a BLL object over the shared rights list and unit of work, and then asserts on returned
 * messages, found records or report rows. SaveProtocol reduces an add-operation save to one
 * string: a fixed marker on success, otherwise the validation message.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.AdministrativeViolation.Views;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.Core.Data.Enum;
using Xunit;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Tests
{
    public class ProtocolTests : TestData
    {
        /// <summary>
        /// Fixed midnight date, so every derived date in the tests is known exactly.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 6, 10);

        /// <summary>
        /// A new BLL object is built per call, with an empty query parameter and a default
        /// validator, so each save is independent of earlier ones.
        /// </summary>
        private string SaveProtocol(AdministrationViolationDecision decision)
        {
            var result = new AdministrativeViolationBLL(rights, uow).SaveWithPrepareItem(
                new Core.Data.AdministrativeViolation { AdministrationViolationDecision = decision }, ExecuteType.ToAdd, new QueryParamDeserialize(""), new BaseParamValidate());
            return result.IsSaved ? "сохранён" : result.Message;
        }

        [Fact]
        public void ProtocolIsSavedOnlyWithConsistentDecisionDates()
        {
            // PerfomanceDate is 23:00 on the previous day, only one hour before the issue date,
            // and it is still expected to be rejected.
            Assert.Equal("\"Дата исполнения\" меньше, чем \"Дата выдачи постановления\"", SaveProtocol(new AdministrationViolationDecision
            {
                ResolutionCreatingDatetime = Day, PerfomanceDate = Day.AddDays(-1).AddHours(23), ActivateDate = Day
            }));
            // MaxPerfomanceDate is one day before ActivateDate. No issue or performance date is
            // set, so only this pair is checked.
            Assert.Equal("Дата \"Исполнить до\" меньше, чем \"Дата вступления в силу\"", SaveProtocol(new AdministrationViolationDecision
            {
                ActivateDate = Day, MaxPerfomanceDate = Day.AddDays(-1)
            }));
            // The same rejection with a full day's gap and no ActivateDate.
            Assert.Equal("\"Дата исполнения\" меньше, чем \"Дата выдачи постановления\"", SaveProtocol(new AdministrationViolationDecision
            {
                ResolutionCreatingDatetime = Day, PerfomanceDate = Day.AddDays(-1)
            }));
            // Rejected saves must leave nothing in the unit of work.
            Assert.Empty(uow.Items<Core.Data.AdministrativeViolation>());
            // Here PerfomanceDate is 00:00 and the issue time is 15:00 on the same day. The save
            // is expected to pass, unlike the 23:00 case above, so the dates are expected to be
            // compared by calendar day.
            Assert.Equal("сохранён", SaveProtocol(new AdministrationViolationDecision
            {
                ResolutionCreatingDatetime = Day.AddHours(15), PerfomanceDate = Day, ActivateDate = Day, MaxPerfomanceDate = Day
            }));
            // A protocol with no decision at all is expected to save.
            Assert.Equal("сохранён", SaveProtocol(null));
            // Only the two successful saves are stored.
            Assert.Equal(2, uow.Items<Core.Data.AdministrativeViolation>().Count());
        }

        [Fact]
        public void DecisionsOfOperationAreCheckedForGisGpm()
        {
            var bll = new AdministrationViolationDecisionBLL(rights, uow);
            // Stores a protocol whose decision has the given series and number, and returns the
            // protocol's Id.
            long Protocol(string serie, long? number) => Store(new Core.Data.AdministrativeViolation
            {
                AdministrationViolationDecision = new AdministrationViolationDecision { ResolutionSerie = serie, ResolutionNumber = number }
            }).Id;
            var valid = Protocol("0512", 77);

            Assert.Equal("0512", bll.GetByOperation(valid).Single().ResolutionSerie);
            Assert.True(bll.IsValidateForGISGPM(valid).IsValidate);
            // A protocol with no decision object.
            Assert.Equal("Отсутствует постановление по адм. правонарушению.", bll.IsValidateForGISGPM(Store(new Core.Data.AdministrativeViolation()).Id).Message);
            // A null number is reported as a missing form even though the series is set.
            Assert.Equal("Отсутствует бланк постановления в адм. правонарушении.", bll.IsValidateForGISGPM(Protocol("0512", null)).Message);
            // Letters in the series are rejected even though a number is present.
            Assert.Equal("Серия бланка постановления не может содержать буквы.", bll.IsValidateForGISGPM(Protocol("АБ12", 77)).Message);
        }

        [Fact]
        public void ProtocolOfPrescriptionIsFoundByPersonAndPersonType()
        {
            var typePerson = Store(new TypePerson());
            var protocol = Store(new Core.Data.AdministrativeViolation { Person_Id = 3, TypePerson = typePerson, ProtocolSerieNumber = "АП 1" });
            var prescription = Store(new AdministrativePrescription());
            // The protocol is reached only through this collection on the prescription.
            prescription.AdministrativeViolation.Add(protocol);
            var bll = new AdministrativeViolationBaseBLL(rights, uow);

            // Lookup needs both person Id 3 and the person type to match.
            Assert.Same(protocol, bll.GetByPrescription(prescription.Id, 3, typePerson.Id));
            Assert.Null(bll.GetByPrescription(prescription.Id, 4, typePerson.Id));
            Assert.Null(bll.GetByPrescription(prescription.Id, 3, typePerson.Id + 1));
            // GetAll(null) is expected to return views carrying the protocol's series and number.
            Assert.Equal("АП 1", bll.GetAll(null).Cast<AdministrativeViolationView>().Single().ProtocolSerieNumber);
        }

        [Fact]
        public void HalfSumReportHoldsProtocolsOfPeriodWithHalfFineArticles()
        {
            // Only this article allows a half fine, and its 5000 fine is expected to halve to
            // 2500.
            var halfFine = Store(new ArticleViolations { AllowHalfFine = true, Fine = 5000 });
            var fullFine = Store(new ArticleViolations { Fine = 3000 });
            Core.Data.AdministrativeViolation Protocol(DateTime date, ArticleViolations article, long inspectorate) => Store(new Core.Data.AdministrativeViolation
            {
                OperationDate = date, ArticleViolations = article, Inspectorate_Id = inspectorate
            });
            // Four protocols, of which only the first falls in the period, inspectorate and
            // article type of the first query.
            var own = Protocol(Day, halfFine, OwnInspectorateId);
            var other = Protocol(Day.AddDays(1), halfFine, 9);
            Protocol(Day, fullFine, OwnInspectorateId);
            Protocol(Day.AddMonths(1), halfFine, OwnInspectorateId);
            var bll = new AdministrativeViolationBLL(rights, uow);

            // Period from the day before to Day for inspectorate 5. other is excluded by
            // inspectorate and date, the full-fine protocol by its article, and the last one by
            // its month-later date.
            var row = Assert.Single(bll.GetHalfSumAdmViolationForReport(OwnInspectorateId, Day.AddDays(-1), Day));
            Assert.Equal((own.Id, 5000m, 2500m), (row.AdministrativeViolation_Id, row.Fine.Value, row.HalfFine.Value));
            // A null inspectorate spans all inspectorates, and the period now covers other's date.
            // Rows are expected in the order own, then other.
            Assert.Equal(new[] { own.Id, other.Id }, bll.GetHalfSumAdmViolationForReport(null, Day, Day.AddDays(1)).Select(x => x.AdministrativeViolation_Id));
        }
    }
}
