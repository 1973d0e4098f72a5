/*
 * Tests the administrative prescription business logic over the TestData store. The constructor
 * stores a person, a type of person, a car, equipment and an attraction. The helpers build the
 * create form, run saves with a JSON query, make JSON for violation objects, and store
 * prescriptions directly. The tests cover the create form and its refusals, saving violation
 * objects of each machinery type and later updates and deletions of them, saving a violation
 * through its own BLL, the old and new validation rules, a refused violation leaving the store as
 * it was, refusals to delete, linking protocols, the inspectorate check, and list ordering.
 */
using System;
using System.Linq;
using IS.DaldeNia.BLL.AdministrativeViolation.CreateParam;
using IS.DaldeNia.BLL.AdministrativeViolation.Prescription;
using IS.DaldeNia.BLL.AdministrativeViolation.Prescription.Violation;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Core.Data.Enums;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery.AdministrativeViolation;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using Xunit;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Tests
{
    public class PrescriptionTests : TestData
    {
        /// <summary>
        /// These are set in the constructor, and xUnit runs it for each fact, so every test gets
        /// freshly stored records with new Ids.
        /// </summary>
        private readonly PersonView person;
        private readonly TypePerson typePerson;
        private readonly Car car;
        private readonly Equipment equipment;
        private readonly Core.Data.Attraction attraction;

        public PrescriptionTests()
        {
            person = Store(new PersonView { PersonGroup_Id = 2 });
            typePerson = Store(new TypePerson { Id = PersonTypeConsts.JuridicalPerson });
            car = Store(new Car { Name = "КАМАЗ 65115" });
            equipment = Store(new Equipment { Name = "Кран", EquipmentMark = new EquipmentMark { Name = "КС-3577" } });
            attraction = Store(new Core.Data.Attraction { AttractionMark = new AttractionMark { Name = "Колесо обозрения" } });
        }

        private AdministrativePrescriptionBLL Bll => new AdministrativePrescriptionBLL(rights, uow);

        /// <summary>
        /// The form needs both Person_Id and TypePerson_Id; a later test shows that each missing
        /// one throws its own message.
        /// </summary>
        private AdministrativePrescription CreateForm() =>
            Bll.GetItemForCreate(new AdministrativePrescriptionCreateParam { Person_Id = person.Id, TypePerson_Id = typePerson.Id });

        /// <summary>
        /// One entry point for all prescription saves: the given ExecuteType, the JSON as the
        /// query, and a new BaseParamValidate.
        /// </summary>
        private ResultSave Save(AdministrativePrescription prescription, ExecuteType executeType, string json) =>
            Bll.SaveWithPrepareItem(prescription, executeType, new QueryParamDeserialize(json), new BaseParamValidate());

        /// <summary>
        /// A car violation (TypeMachinery_Id 1) that refers to the stored car. The saved violation
        /// is expected to take its Name from the car ("КАМАЗ 65115").
        /// </summary>
        private string CarViolation() =>
            "{\"TypeMachinery_Id\": 1, \"Car_Id\": " + car.Id + ", \"Mark\": \"КАМАЗ\", \"ViolationType\": [{\"Id\": 1}]}";

        /// <summary>
        /// An attraction violation (TypeMachinery_Id 3) that also posts a Car_Id, which the save is
        /// expected to drop. The year is a parameter: 2000 is accepted, and 1890 is refused by the
        /// lower bound of 1900.
        /// </summary>
        private string AttractionViolation(int issueYear) =>
            "{\"TypeMachinery_Id\": 3, \"Attraction_Id\": " + attraction.Id + ", \"Car_Id\": " + car.Id + ", \"Mark\": \"КО-50\", \"IssueYear\": " + issueYear
            + ", \"WorkNumber\": \"17\", \"RegistrationNumber\": \"АТ-1\", \"InstallationPosition\": \"Парк\", \"PotentialBiomechanicalRisk_Id\": 1"
            + ", \"InspectorateName\": \"Инспекция 5\", \"ViolationType\": [{\"Id\": 1}]}";

        /// <summary>
        /// Updated("a", "b") gives {"UpdatedViolations": [a, b]}; with no arguments it gives an
        /// empty array.
        /// </summary>
        private static string Updated(params string[] violations) => "{\"UpdatedViolations\": [" + string.Join(", ", violations) + "]}";

        /// <summary>
        /// Stores a prescription directly, without going through the BLL save and its validation.
        /// Pass 9 to get one that belongs to another inspectorate.
        /// </summary>
        private AdministrativePrescription StoredPrescription(long inspectorateId = OwnInspectorateId) =>
            Store(new AdministrativePrescription { Person_Id = person.Id, TypePerson = typePerson, Inspectorate_Id = inspectorateId });

        [Fact]
        public void SavesCreatedPrescriptionWithCarViolationAndListsIt()
        {
            // A single car violation is enough to pass validation here, and result.Item is the
            // saved prescription.
            var result = Save(CreateForm(), ExecuteType.ToAdd, Updated(CarViolation()));

            Assert.True(result.IsSaved, result.Message);
            var saved = Assert.IsType<AdministrativePrescription>(result.Item);
            var violation = Assert.Single(saved.PrescriptionObjectViolation);
            Assert.Equal("КАМАЗ 65115", violation.Name);
            Assert.Equal(saved.Id, violation.AdministrativePrescription_Id);
            Assert.Same(violation, uow.Items<PrescriptionObjectViolation>().Single());
            // Neither the create params nor the JSON set an inspectorate, yet the saved
            // prescription is expected to carry OwnInspectorateId.
            Assert.Equal(OwnInspectorateId, saved.Inspectorate_Id);
            Assert.Same(saved, Bll.GetAll(new PrescriptionQueryParam()).Cast<AdministrativePrescription>().Single());
        }

        [Fact]
        public void CreateFormFillsPrescriptionOfPersonByCurrentInspector()
        {
            var item = CreateForm();

            Assert.Equal(person.Id, item.Person_Id);
            Assert.Equal(37, item.OperationType_Id);
            Assert.Same(typePerson, item.TypePerson);
            Assert.Equal("Иванов Иван Иванович", item.PrescriptionCreatingName);
            Assert.Equal("Старший инспектор", item.PrescriptionCreatingPost);
            Assert.Equal("Инспекция 5", item.PrescriptionCreatingPlace);
            // ViolationDate is compared by date only, because it is expected to include the time
            // of creation.
            Assert.Equal(DateTime.Today, item.ViolationDate.Value.Date);
            // Months are added before days. AddMonths clamps to the last day of a shorter month,
            // so for an operation date at the end of a month, adding the days first could give a
            // different PerfomanceDate.
            Assert.Equal(item.OperationDate.AddMonths(1).AddDays(2), item.PerfomanceDate);
        }

        [Fact]
        public void CreateFormRefusesParamsWithoutPersonOrTypeOrOfAnotherKind()
        {
            // A missing Person_Id and a missing TypePerson_Id each throw a plain Exception with
            // its own message; a create param of another kind throws a third one.
            Assert.Equal("Отсутствует идентификатор лица",
                Assert.Throws<Exception>(() => Bll.GetItemForCreate(new AdministrativePrescriptionCreateParam { TypePerson_Id = typePerson.Id })).Message);
            Assert.Equal("Возникли проблемы при получении типа лица",
                Assert.Throws<Exception>(() => Bll.GetItemForCreate(new AdministrativePrescriptionCreateParam { Person_Id = person.Id })).Message);
            Assert.Equal("Недопустимый тип CreateParam",
                Assert.Throws<Exception>(() => Bll.GetItemForCreate(new OperationCreateParam { Person_Id = person.Id })).Message);
        }

        [Fact]
        public void SavesViolationObjectsOfEachTypeThenChangesAndDeletesThem()
        {
            var item = CreateForm();
            // A special document of the prescription type, whose Serie and Number are expected to
            // be copied into PrescriptionSerie and PrescriptionNumber.
            item.OperationSpecialDocument.Add(new OperationSpecialDocument
            {
                SpecialDocumentType_Id = PlatformSpecialDocumentTypeConsts.Prescription,
                SpecialDocument = new SpecialDocument { Number = "000123", SpecialDocumentBlock = new SpecialDocumentBlock { Serie = "77" } }
            });
            // The equipment violation also posts a Car_Id, which the save is expected to drop, and
            // no Name or Mark, which it is expected to take from the stored equipment and its
            // mark.
            var equipmentViolation = "{\"TypeMachinery_Id\": 2, \"Equipment_Id\": " + equipment.Id + ", \"Car_Id\": " + car.Id + ", \"WorkNumber\": \"42\", \"ViolationType\": [{\"Id\": 1}]}";

            var saved = (AdministrativePrescription)Save(item, ExecuteType.ToAdd, Updated(CarViolation(), equipmentViolation, AttractionViolation(2000))).Item;

            Assert.Equal("77", saved.PrescriptionSerie);
            Assert.Equal("000123", saved.PrescriptionNumber);
            // The dictionary is keyed by machinery type. ToDictionary throws on a duplicate key,
            // so this line also checks that there is exactly one violation of each type.
            var violations = uow.Items<PrescriptionObjectViolation>().ToDictionary(x => (TypeMachineryEnum)x.TypeMachinery_Id);
            // Each violation is linked to the saved prescription instance itself, not to a copy.
            Assert.All(violations.Values, x => Assert.Same(saved, x.AdministrativePrescription));
            Assert.Equal(("Кран", "КС-3577"), (violations[TypeMachineryEnum.Equipment].Name, violations[TypeMachineryEnum.Equipment].Mark));
            Assert.Null(violations[TypeMachineryEnum.Equipment].Car_Id);
            Assert.Equal("Колесо обозрения", violations[TypeMachineryEnum.Attraction].Name);
            Assert.Null(violations[TypeMachineryEnum.Attraction].Car_Id);

            var carViolation = violations[TypeMachineryEnum.Car];
            // The car violation's types are replaced by 2 and 3, and the equipment violation is
            // deleted, in one save.
            var result = Save(saved, ExecuteType.ToSave, "{\"UpdatedViolations\": [{\"Id\": " + carViolation.Id + ", \"ViolationType\": [{\"Id\": 2}, {\"Id\": 3}]}],"
                + " \"DeletedViolations\": [{\"Id\": " + violations[TypeMachineryEnum.Equipment].Id + "}]}");

            Assert.True(result.IsSaved, result.Message);
            // The order of the types is not fixed, so the Ids are sorted before they are compared.
            Assert.Equal(new long[] { 2, 3 }, carViolation.ViolationType.Select(x => x.Id).OrderBy(x => x));
            Assert.DoesNotContain(violations[TypeMachineryEnum.Equipment], saved.PrescriptionObjectViolation);
            Assert.DoesNotContain(violations[TypeMachineryEnum.Equipment], uow.Items<PrescriptionObjectViolation>());
            // The car and attraction violations remain.
            Assert.Equal(2, saved.PrescriptionObjectViolation.Count);
        }

        [Fact]
        public void ViolationSavedOnItsOwnStandsInPrescriptionListThenChangesAndDeletesThroughIt()
        {
            var saved = (AdministrativePrescription)Save(CreateForm(), ExecuteType.ToAdd, Updated(CarViolation())).Item;
            var bll = new PrescriptionObjectViolationBLL(rights, uow);
            // The form for a single violation is built for the already saved prescription, with
            // TypeMachinery_Id 1.
            var violation = bll.GetItemForCreate(new PrescriptionObjectViolationCreateParam { AdministrativePrescription_Id = saved.Id, TypeMachinery_Id = 1 });
            violation.Car_Id = car.Id;
            violation.Mark = "КАМАЗ";
            violation.ViolationType.Add(new ViolationType { Id = 1 });

            Assert.True(bll.SaveWithPrepareItem(violation, ExecuteType.ToAdd, new QueryParamDeserialize(""), new BaseParamValidate()).IsSaved);
            // The separately saved violation joins the prescription's collection next to the car
            // violation saved with it, making 2.
            Assert.Equal(2, saved.PrescriptionObjectViolation.Count);
            Assert.Contains(violation, saved.PrescriptionObjectViolation);

            var result = Save(saved, ExecuteType.ToSave, Updated("{\"Id\": " + violation.Id + ", \"ViolationType\": [{\"Id\": 2}]}"));
            Assert.True(result.IsSaved, result.Message);
            Assert.Equal(2, violation.ViolationType.Single().Id);

            result = Save(saved, ExecuteType.ToSave, "{\"DeletedViolations\": [{\"Id\": " + violation.Id + "}]}");
            Assert.True(result.IsSaved, result.Message);
            Assert.DoesNotContain(violation, saved.PrescriptionObjectViolation);
            Assert.DoesNotContain(violation, uow.Items<PrescriptionObjectViolation>());
        }

        [Fact]
        public void ValidatesWithOldRuleWithoutViolationsAndWithNewRuleWithThem()
        {
            // With no UpdatedViolations the old rule applies, and it refuses a prescription that
            // has neither of the numbers named in the message.
            Assert.Equal("Необходимо заполнить заводской номер или ГРЗ.", Save(CreateForm(), ExecuteType.ToAdd, "{}").Message);

            var item = CreateForm();
            // This note text is expected to make the new rule, which applies when violations are
            // posted, require a chosen official.
            item.NoteOfficialProtocol = "Должностное лицо не установлено";
            var result = Save(item, ExecuteType.ToAdd, Updated(CarViolation()));

            Assert.False(result.IsSaved);
            Assert.Equal("Не выбрано должностное лицо.", result.Message);
            // The refusal leaves nothing stored: no prescription and no violation from the same
            // request.
            Assert.Empty(uow.Items<AdministrativePrescription>());
            Assert.Empty(uow.Items<PrescriptionObjectViolation>());
        }

        [Fact]
        public void RefusedViolationRefusesSaveAndLeavesStoreAsItWas()
        {
            var saved = (AdministrativePrescription)Save(CreateForm(), ExecuteType.ToAdd, Updated(CarViolation())).Item;
            var carViolation = saved.PrescriptionObjectViolation.Single();
            var violationTypes = carViolation.ViolationType;

            // A valid update of the car violation is posted together with an attraction violation
            // from 1890; the bad year refuses the whole save.
            var result = Save(saved, ExecuteType.ToSave, Updated("{\"Id\": " + carViolation.Id + ", \"ViolationType\": [{\"Id\": 5}]}", AttractionViolation(1890)));

            Assert.False(result.IsSaved);
            Assert.Contains("Год выпуска не должен быть меньше 1900", result.Message);
            Assert.Same(carViolation, uow.Items<PrescriptionObjectViolation>().Single());
            Assert.Same(carViolation, saved.PrescriptionObjectViolation.Single());
            // The car violation keeps its very same ViolationType collection, still holding Id 1,
            // so the update of type 5 was not applied even to the object in memory.
            Assert.Same(violationTypes, carViolation.ViolationType);
            Assert.Equal(1, violationTypes.Single().Id);
        }

        [Fact]
        public void DeleteIsRefusedForPrescriptionWithProtocolOrFromWorkOnLineOrRevisions()
        {
            // One prescription for each refusal: one with a linked protocol, one with a
            // WorkOnLine_Id, one with a RevisionViolation_Id, and a plain one that may be deleted.
            var withProtocol = StoredPrescription();
            withProtocol.AdministrativeViolation.Add(Store(new Core.Data.AdministrativeViolation { Person_Id = person.Id, TypePerson = typePerson }));
            var fromWorkOnLine = StoredPrescription();
            fromWorkOnLine.WorkOnLine_Id = 3;
            var fromRevision = StoredPrescription();
            fromRevision.RevisionViolation_Id = 4;
            var plain = StoredPrescription();
            // Commits the links and Ids set after Store before the deletes are tried.
            uow.Commit();

            string Delete(AdministrativePrescription item) => Bll.DeleteItem(item.Id, new BaseParamValidate(), new QueryParamDeserialize("")).Message;

            Assert.Equal("Невозможно удалить предписание, по которому созданы протоколы об административном правонарушении", Delete(withProtocol));
            // StartsWith is used for the two messages that go on past the quoted text.
            Assert.StartsWith("Запрещено редактировать предписания, созданные из работы на линии!", Delete(fromWorkOnLine));
            Assert.StartsWith("Запрещено удалять предписания, созданные из раздела \"Проверки\"!", Delete(fromRevision));
            Assert.True(Bll.DeleteItem(plain.Id, new BaseParamValidate(), new QueryParamDeserialize("")).IsSaved);
            // Only the plain prescription is gone; the other three remain in the order they were
            // stored.
            Assert.Equal(new[] { withProtocol, fromWorkOnLine, fromRevision }, uow.Items<AdministrativePrescription>());
        }

        [Fact]
        public void ProtocolIsLinkedToPrescriptionWithNoneAndAnotherIsRefusedWhileLinked()
        {
            var prescription = StoredPrescription();
            var first = Store(new Core.Data.AdministrativeViolation { ProtocolSerieNumber = "АП 1" });
            var second = Store(new Core.Data.AdministrativeViolation { ProtocolSerieNumber = "АП 2" });
            ResultSave Link(params Core.Data.AdministrativeViolation[] protocols)
            {
                // Each call posts the stored Id with a GrzNumber, so that the old rule (no
                // violations posted, empty query) passes and only the protocol links decide the
                // outcome.
                var posted = new AdministrativePrescription { Id = prescription.Id, Person_Id = person.Id, Inspectorate_Id = OwnInspectorateId, GrzNumber = "А001АА" };
                foreach (var protocol in protocols)
                {
                    // Protocols are posted by Id only; the save is expected to link the stored
                    // instances.
                    posted.AdministrativeViolation.Add(new Core.Data.AdministrativeViolation { Id = protocol.Id });
                }
                return Save(posted, ExecuteType.ToSave, "");
            }

            Assert.True(Link(first).IsSaved);
            Assert.Same(first, prescription.AdministrativeViolation.Single());
            // Adding a second protocol while the first is linked is refused, and the message names
            // the protocol already linked; the link to the first stays unchanged.
            Assert.StartsWith("Для выбранного предписания уже создана связь с протоколом № АП 1", Link(first, second).Message);
            Assert.Same(first, prescription.AdministrativeViolation.Single());
        }

        [Fact]
        public void ViolationObjectFormIsOfStoredPrescriptionAndSaveIsRefusedForAnotherInspectorate()
        {
            // The prescription belongs to inspectorate 9, so the final save of its violation is
            // expected to be refused.
            var prescription = StoredPrescription(9);
            var bll = new PrescriptionObjectViolationBLL(rights, uow);

            var violation = bll.GetItemForCreate(new PrescriptionObjectViolationCreateParam { AdministrativePrescription_Id = prescription.Id, TypeMachinery_Id = 1 });

            // The form refers to the stored prescription instance, not to a copy. TypeMachinery_Id
            // 4 and a missing prescription Id each throw.
            Assert.Same(prescription, violation.AdministrativePrescription);
            Assert.Equal(1, violation.TypeMachinery_Id);
            Assert.Equal("Неподдерживаемый тип нарушения", Assert.Throws<Exception>(() =>
                bll.GetItemForCreate(new PrescriptionObjectViolationCreateParam { AdministrativePrescription_Id = prescription.Id, TypeMachinery_Id = 4 })).Message);
            Assert.Equal("Отсутствует идентификатор предписания", Assert.Throws<Exception>(() =>
                bll.GetItemForCreate(new PrescriptionObjectViolationCreateParam { TypeMachinery_Id = 1 })).Message);

            violation.Car_Id = car.Id;
            violation.Mark = "КАМАЗ";
            violation.ViolationType.Add(new ViolationType { Id = 1 });
            var result = bll.SaveWithPrepareItem(violation, ExecuteType.ToAdd, new QueryParamDeserialize(""), new BaseParamValidate());

            // The refusal stores nothing in the violation list.
            Assert.Equal("Редактирование, удаление записей и операций других инспекций запрещено.", result.Message);
            Assert.Empty(uow.Items<PrescriptionObjectViolation>());
        }

        [Fact]
        public void ListsKeepToInspectorateAndSortByDateOrWorkOnLine()
        {
            // The two prescriptions disagree on every key: late has the later ViolationDate but
            // the earlier OperationDate and the higher WorkOnLine_Id, so each expected order below
            // points to one sort. The third prescription belongs to inspectorate 9 and must be
            // filtered out.
            var late = Store(new AdministrativePrescription { Inspectorate_Id = OwnInspectorateId, ViolationDate = new DateTime(2026, 3, 1), OperationDate = new DateTime(2026, 1, 2), WorkOnLine_Id = 2 });
            var early = Store(new AdministrativePrescription { Inspectorate_Id = OwnInspectorateId, ViolationDate = new DateTime(2026, 1, 1), OperationDate = new DateTime(2026, 1, 3), WorkOnLine_Id = 1 });
            Store(new AdministrativePrescription { Inspectorate_Id = 9, ViolationDate = new DateTime(2025, 1, 1) });
            var register = new RegisterAdministrativePrescriptionBLL(rights, uow);

            // The register returns AdministrativePrescriptionView rows, so the results are
            // compared by Id and not by instance.
            long[] Register(string sort) => register.GetAll(new RegisterQueryParam { inspectorate_Id = OwnInspectorateId, sort = sort })
                .Cast<AdministrativePrescriptionView>().Select(x => x.Id).ToArray();

            // The prescription list is in ascending ViolationDate order.
            Assert.Equal(new[] { early, late }, Bll.GetAll(new PrescriptionQueryParam { inspectorate_Id = OwnInspectorateId }).Cast<AdministrativePrescription>());
            Assert.Equal(new[] { late.Id, early.Id }, Register(null));
            // "FromWorkOnline" sorts by ascending WorkOnLine_Id (1 before 2), and " desc" reverses
            // that; with no sort given, the register puts late first.
            Assert.Equal(new[] { early.Id, late.Id }, Register("FromWorkOnline"));
            Assert.Equal(new[] { late.Id, early.Id }, Register("FromWorkOnline desc"));
        }
    }
}
