/*
 * Exercises the administrative admonishment business logic over the test store from TestData: the
 * create form, saving an admonishment with violation objects posted as JSON, later updates and
 * deletions of those objects, saving a single violation object through its own BLL, list ordering,
 * and two dictionaries of templates and dispatch methods. Every save goes through
 * SaveWithPrepareItem with an ExecuteType, a QueryParamDeserialize built from a JSON string and a
 * BaseParamValidate. The tests read the outcome from IsSaved and Message and inspect the store
 * through uow.Items. The car, equipment and attraction stored in the constructor supply real Ids
 * that the JSON strings refer to.
 */
using System;
using System.Linq;
using IS.DaldeNia.BLL.AdministrativeViolation.Admonishment;
using IS.DaldeNia.BLL.AdministrativeViolation.Admonishment.Violation;
using IS.DaldeNia.BLL.AdministrativeViolation.CreateParam;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery.AdministrativeViolation;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using Xunit;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Tests
{
    public class AdmonishmentTests : TestData
    {
        /// <summary>
        /// The names here are what the saved violation objects are expected to take as their Name,
        /// and the equipment mark name as their Mark, so changing them means changing the
        /// assertions below.
        /// </summary>
        private readonly Car car = new Car { Name = "ГАЗель" };
        private readonly Equipment equipment = new Equipment { Name = "Погрузчик", EquipmentMark = new EquipmentMark { Name = "ДВ-1792" } };
        private readonly Core.Data.Attraction attraction = new Core.Data.Attraction { AttractionMark = new AttractionMark { Name = "Карусель" } };

        /// <summary>
        /// xUnit builds a new instance of the class for each fact, so these three records are
        /// stored again before every test and get fresh Ids.
        /// </summary>
        public AdmonishmentTests()
        {
            Store(car);
            Store(equipment);
            Store(attraction);
        }

        /// <summary>
        /// Each use builds a new AdministrativeAdmonishmentBLL over the same rights and uow, so
        /// saved records reach later calls only through the shared uow.
        /// </summary>
        private AdministrativeAdmonishmentBLL Bll => new AdministrativeAdmonishmentBLL(rights, uow);

        private static BaseParamValidate Validate => new BaseParamValidate();

        [Fact]
        public void CreateFormFillsAdmonishmentOfPersonByCurrentInspector()
        {
            // With Person_Id 3 the form is expected to carry that person, the admonishment
            // operation type, the current inspector's name and post, a receiving date equal to the
            // operation date, and a due date 60 days after the receiving date.
            var item = Bll.GetItemForCreate(new OperationCreateParam { Person_Id = 3 });

            Assert.Equal(3, item.Person_Id);
            Assert.Equal(PlatformOperationTypeConsts.AdministrativeAdmonishment, item.OperationType_Id);
            Assert.Equal(("Иванов Иван Иванович", "Старший инспектор"), (item.CreatingName, item.CreatingPost));
            Assert.Equal(item.OperationDate, item.ReceivingDate);
            Assert.Equal(item.ReceivingDate.Value.AddDays(60), item.DueDate);
            // Assert.Throws<Exception> matches the exact type only, so these checks also require a
            // plain Exception and not a derived type: one with no Person_Id, and one for a create
            // param of another kind.
            Assert.Equal("Отсутствует идентификатор лица", Assert.Throws<Exception>(() => Bll.GetItemForCreate(new OperationCreateParam())).Message);
            Assert.Equal("Недопустимый тип CreateParam", Assert.Throws<Exception>(() => Bll.GetItemForCreate(new ArticleViolationCreateParam())).Message);
        }

        [Fact]
        public void SavesViolationObjectsThenChangesAndDeletesThem()
        {
            var item = Bll.GetItemForCreate(new OperationCreateParam { Person_Id = 3 });
            // A special document of the admonishment type is attached so that the save can copy
            // its Serie and Number into AdmonishmentSerie and AdmonishmentNumber ("12" and "555"
            // below).
            item.OperationSpecialDocument.Add(new OperationSpecialDocument
            {
                SpecialDocumentType = new SpecialDocumentType { Id = PlatformSpecialDocumentTypeConsts.AdministrativeAdmonishment },
                SpecialDocument = new SpecialDocument { Number = "555", SpecialDocumentBlock = new SpecialDocumentBlock { Serie = "12" } }
            });
            // Three violation objects, one for each TypeMachinery_Id 1, 2 and 3. The second one
            // also posts an Attraction_Id, which the save is expected to drop, and no Mark, which
            // it is expected to take from the equipment mark instead.
            var json = "{\"UpdatedViolations\": ["
                + "{\"TypeMachinery_Id\": 1, \"Car_Id\": " + car.Id + ", \"Mark\": \"ГАЗ\", \"ViolationType\": [{\"Id\": 1}]},"
                + "{\"TypeMachinery_Id\": 2, \"Equipment_Id\": " + equipment.Id + ", \"Attraction_Id\": " + attraction.Id + ", \"WorkNumber\": \"8\", \"ViolationType\": [{\"Id\": 1}]},"
                + "{\"TypeMachinery_Id\": 3, \"Attraction_Id\": " + attraction.Id + ", \"Mark\": \"К-1\", \"IssueYear\": 2010, \"WorkNumber\": \"9\", \"RegistrationNumber\": \"Р-1\","
                + " \"InstallationPosition\": \"Сквер\", \"PotentialBiomechanicalRisk_Id\": 2, \"InspectorateName\": \"Инспекция 5\", \"ViolationType\": [{\"Id\": 1}]}]}";

            var result = Bll.SaveWithPrepareItem(item, ExecuteType.ToAdd, new QueryParamDeserialize(json), Validate);

            Assert.True(result.IsSaved, result.Message);
            Assert.Equal(("12", "555"), (item.AdmonishmentSerie, item.AdmonishmentNumber));
            // Sorting by TypeMachinery_Id lines the store up with the admonishment's collection
            // index by index: 0 is the car, 1 the equipment and 2 the attraction.
            var violations = uow.Items<AdmonishmentObjectViolation>().OrderBy(x => x.TypeMachinery_Id).ToArray();
            Assert.Equal(violations, item.AdmonishmentObjectViolation.OrderBy(x => x.TypeMachinery_Id));
            // Names come from the referenced car, equipment and attraction mark, not from the
            // posted Mark values such as "ГАЗ".
            Assert.Equal(new[] { "ГАЗель", "Погрузчик", "Карусель" }, violations.Select(x => x.Name));
            Assert.Equal("ДВ-1792", violations[1].Mark);
            Assert.Null(violations[1].Attraction_Id);
            Assert.All(violations, x => Assert.Equal(item.Id, x.AdministrativeAdmonishment_Id));

            // With the special document removed, the second save is expected to reset
            // AdmonishmentSerie and AdmonishmentNumber to null.
            item.OperationSpecialDocument.Clear();
            // The update names an existing violation only by Id and a new ViolationType list, and
            // it deletes the attraction violation (index 2).
            json = "{\"UpdatedViolations\": [{\"Id\": " + violations[0].Id + ", \"ViolationType\": [{\"Id\": 4}]}], \"DeletedViolations\": [{\"Id\": " + violations[2].Id + "}]}";
            result = Bll.SaveWithPrepareItem(item, ExecuteType.ToSave, new QueryParamDeserialize(json), Validate);

            Assert.True(result.IsSaved, result.Message);
            // violations[0] is the same instance that is held in the store, and after the update
            // it has exactly one type, Id 4. The posted list therefore replaces the old types and
            // does not add to them.
            Assert.Equal(4, violations[0].ViolationType.Single().Id);
            // Only the deleted attraction violation leaves the store; the car and equipment
            // violations remain in their order.
            Assert.Equal(violations.Take(2), uow.Items<AdmonishmentObjectViolation>());
            Assert.Equal(2, item.AdmonishmentObjectViolation.Count);
            Assert.Null(item.AdmonishmentSerie);
            Assert.Null(item.AdmonishmentNumber);
        }

        [Fact]
        public void ViolationPostedOnItsOwnStandsInAdmonishmentListThenChangesAndDeletesThroughIt()
        {
            var admonishment = Store(new AdministrativeAdmonishment());
            // The violation refers to a new AdministrativeAdmonishment that carries only the
            // stored Id. The save is expected to swap in the stored instance and add the violation
            // to that instance's collection.
            var violation = new AdmonishmentObjectViolation { AdministrativeAdmonishment = new AdministrativeAdmonishment { Id = admonishment.Id }, TypeMachinery_Id = 1, Car_Id = car.Id, Mark = "ГАЗ" };
            violation.ViolationType.Add(new ViolationType { Id = 1 });

            Assert.True(new AdmonishmentObjectViolationBLL(rights, uow).SaveWithPrepareItem(violation, ExecuteType.ToAdd, new QueryParamDeserialize(""), Validate).IsSaved);
            Assert.Same(admonishment, violation.AdministrativeAdmonishment);
            Assert.Same(violation, admonishment.AdmonishmentObjectViolation.Single());

            // The update and the later delete go through the admonishment's own save, which shows
            // that a violation saved on its own can be reached through the admonishment just like
            // one saved together with it.
            var json = "{\"UpdatedViolations\": [{\"Id\": " + violation.Id + ", \"ViolationType\": [{\"Id\": 4}]}]}";
            var result = Bll.SaveWithPrepareItem(admonishment, ExecuteType.ToSave, new QueryParamDeserialize(json), Validate);
            Assert.True(result.IsSaved, result.Message);
            Assert.Equal(4, violation.ViolationType.Single().Id);

            result = Bll.SaveWithPrepareItem(admonishment, ExecuteType.ToSave, new QueryParamDeserialize("{\"DeletedViolations\": [{\"Id\": " + violation.Id + "}]}"), Validate);
            Assert.True(result.IsSaved, result.Message);
            Assert.Empty(admonishment.AdmonishmentObjectViolation);
            Assert.Empty(uow.Items<AdmonishmentObjectViolation>());
        }

        [Fact]
        public void ViolationObjectFormAndValidationByTypeAndRights()
        {
            // The admonishment is stored under inspectorate 9, so the save at the end of this test
            // is expected to be refused with the message about other inspectorates.
            var admonishment = Store(new AdministrativeAdmonishment { Inspectorate_Id = 9 });
            var bll = new AdmonishmentObjectViolationBLL(rights, uow);
            AdmonishmentObjectViolation Form(long type) => bll.GetItemForCreate(new AdmonishmentObjectViolationCreateParam { AdministrativeAdmonishment_Id = admonishment.Id, TypeMachinery_Id = type });
            // The validation Message holds one line per error, joined with Environment.NewLine.
            string Errors(AdmonishmentObjectViolation violation) => bll.IsValidate(violation, Validate).Message;

            var carViolation = Form(1);
            Assert.Equal((admonishment.Id, 1L), (carViolation.AdministrativeAdmonishment_Id.Value, carViolation.TypeMachinery_Id.Value));
            Assert.Equal("Неподдерживаемый тип нарушения", Assert.Throws<Exception>(() => Form(7)).Message);
            // Each error line must contain ": " followed by a field name; a line without ": "
            // would make the [1] index throw. The expected order of fields differs by type:
            // "Нарушения" comes last for a car and first for equipment (type 2).
            Assert.Equal(new[] { "Наименование", "Марка", "Нарушения" }, Errors(carViolation).Split(Environment.NewLine).Select(x => x.Split(": ")[1]));
            Assert.Equal(new[] { "Нарушения", "Наименование", "Заводской номер", "Марка" }, Errors(Form(2)).Split(Environment.NewLine).Select(x => x.Split(": ")[1]));
            var attractionViolation = Form(3);
            // 1899 falls below the lower bound of 1900, and next year is after the current year;
            // both are checked as the ending of the message.
            attractionViolation.IssueYear = 1899;
            Assert.EndsWith("Год выпуска не должен быть меньше 1900", Errors(attractionViolation));
            attractionViolation.IssueYear = DateTime.Now.Year + 1;
            Assert.EndsWith("Год выпуска не должен быть больше текущего", Errors(attractionViolation));

            // The required fields are filled in, so the remaining reason to refuse is the
            // admonishment's inspectorate 9. Nothing is expected to reach the store.
            carViolation.AdministrativeAdmonishment = admonishment;
            carViolation.Car_Id = car.Id;
            carViolation.Mark = "ГАЗ";
            carViolation.ViolationType.Add(new ViolationType());
            var result = bll.SaveWithPrepareItem(carViolation, ExecuteType.ToAdd, new QueryParamDeserialize(""), Validate);

            Assert.Equal("Редактирование, удаление записей и операций других инспекций запрещено.", result.Message);
            Assert.Empty(uow.Items<AdmonishmentObjectViolation>());
        }

        [Fact]
        public void ListsAreByViolationDate()
        {
            // The later date is stored first, so an ascending result cannot simply come from
            // insertion order.
            var late = Store(new AdministrativeAdmonishment { ViolationDate = new DateTime(2026, 5, 1) });
            var early = Store(new AdministrativeAdmonishment { ViolationDate = new DateTime(2026, 2, 1) });

            // Both the admonishment list and its register are expected to be in ascending
            // ViolationDate order.
            Assert.Equal(new[] { early, late }, Bll.GetAll(new AdmonishmentQueryParam()).Cast<AdministrativeAdmonishment>());
            Assert.Equal(new[] { early, late }, new RegisterAdministrativeAdmonishmentBLL(rights, uow).GetAll(new RegisterQueryParam()).Cast<AdministrativeAdmonishment>());
        }

        [Fact]
        public void StatementTemplatesNeedStatementAndMainInspectorate()
        {
            var bll = new AdmonishmentStatementBLL(rights, uow);
            var second = new AdministrativeAdmonishmentStatementTemplate { Title = "Б", Statement = "Предостерегаю" };
            var first = new AdministrativeAdmonishmentStatementTemplate { Title = "А", Statement = "Объявляю" };

            // Before LogIn(1, true) the add is refused with the message about other inspectorates;
            // after that login it succeeds.
            Assert.Equal("Редактирование, удаление записей и операций других инспекций запрещено.",
                bll.SaveWithPrepareItem(second, ExecuteType.ToAdd, new QueryParamDeserialize(""), Validate).Message);
            LogIn(1, true);
            // A template without a Statement is refused, and the message is expected to be exactly
            // the field name.
            Assert.Equal("Формулировка", bll.SaveWithPrepareItem(new AdministrativeAdmonishmentStatementTemplate { Title = "В" }, ExecuteType.ToAdd, new QueryParamDeserialize(""), Validate).Message);
            Assert.True(bll.SaveWithPrepareItem(second, ExecuteType.ToAdd, new QueryParamDeserialize(""), Validate).IsSaved);
            Assert.True(bll.SaveWithPrepareItem(first, ExecuteType.ToAdd, new QueryParamDeserialize(""), Validate).IsSaved);
            // GetAll accepts a null query and orders by Title: "А" comes before "Б" even though it
            // was saved second.
            Assert.Equal(new[] { first, second }, bll.GetAll(null).Cast<AdministrativeAdmonishmentStatementTemplate>());
        }

        [Fact]
        public void DispatchMethodsNeedMethodAndMainInspectorate()
        {
            var bll = new AdmonishmentDispatchMethodBLL(rights, uow);
            var second = new AdministrativeAdmonishmentDispatchMethod { Title = "Почта", Method = "Заказное письмо" };
            var first = new AdministrativeAdmonishmentDispatchMethod { Title = "Лично", Method = "Вручение" };

            // Only the failure is checked before the login here, not the message.
            Assert.False(bll.SaveWithPrepareItem(second, ExecuteType.ToAdd, new QueryParamDeserialize(""), Validate).IsSaved);
            LogIn(1, true);
            Assert.Equal("Не заполнено поле Метод", bll.SaveWithPrepareItem(new AdministrativeAdmonishmentDispatchMethod(), ExecuteType.ToAdd, new QueryParamDeserialize(""), Validate).Message);
            Assert.True(bll.SaveWithPrepareItem(second, ExecuteType.ToAdd, new QueryParamDeserialize(""), Validate).IsSaved);
            Assert.True(bll.SaveWithPrepareItem(first, ExecuteType.ToAdd, new QueryParamDeserialize(""), Validate).IsSaved);
            // Ordered by Title, "Лично" before "Почта", which is the reverse of the save order.
            Assert.Equal(new[] { first, second }, bll.GetAll(null).Cast<AdministrativeAdmonishmentDispatchMethod>());
        }
    }
}
