/*
 * Runs shared dictionary checks through two generic helpers, each applied to two entity types. The
 * checks cover rows scoped to an inspectorate and rows only the main login may change, then
 * register sort order, and finally validation and filling of presentment violation objects. Save
 * wraps an add through SaveWithPrepareItem and returns IsSaved. Delete wraps DeleteItem and
 * returns Message, which the tests expect to be null when the delete succeeds.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.WorkOnLine.Views;
using IS.DaldeNia.Core.Data.Enums;
using IS.DaldeNia.Platform.BLL.Interface;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using Xunit;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Tests
{
    public class DictionaryTests : TestData
    {
        /// <summary>
        /// Always an add (ExecuteType.ToAdd) with an empty query.
        /// </summary>
        private static bool Save<T>(IAbstractCRUDBLL<T> bll, T item) where T : Entity, new() =>
            bll.SaveWithPrepareItem(item, ExecuteType.ToAdd, new QueryParamDeserialize(""), new BaseParamValidate()).IsSaved;

        private static string Delete<T>(IAbstractCRUDBLL<T> bll, T item) where T : Entity, new() =>
            bll.DeleteItem(item.Id, new BaseParamValidate(), new QueryParamDeserialize("")).Message;

        /// <summary>
        /// row builds an entity from a name and an Inspectorate_Id. Rows of OwnInspectorateId and
        /// of inspectorate 9 are saved under LogIn(1, true). "Г" is saved and then deleted, so it
        /// must be missing from every list.
        /// </summary>
        private void InspectorateRowsAreListedToItsUsersAndAllToMain<T>(IAbstractCRUDBLL<T> bll, Func<string, long, T> row) where T : Entity, new()
        {
            var own = row("Б", OwnInspectorateId);
            var first = row("А", OwnInspectorateId);
            var other = row("В", 9);
            LogIn(1, true);
            Assert.True(Save(bll, own) && Save(bll, first) && Save(bll, other));
            var removed = row("Г", 9);
            Assert.True(Save(bll, removed));
            Assert.Null(Delete(bll, removed));

            // The main login sees every remaining row, sorted by name (А, Б, В), not in the save
            // order Б, А, В.
            Assert.Equal(new[] { first, own, other }, bll.GetAll(new BaseQueryParam()).Cast<T>());
            LogIn(OwnInspectorateId, false);
            // The own-inspectorate login asks for inspectorate 9 yet is expected to get only its
            // own rows, so the requested filter does not widen its list.
            Assert.Equal(new[] { first, own }, bll.GetAll(new BaseQueryParam { inspectorate_Id = 9 }).Cast<T>());
            Assert.Equal("Редактирование, удаление записей и операций других инспекций запрещено.", Delete(bll, other));
        }

        [Fact]
        public void ConsiderationsAndExplanationsKeepToInspectorate()
        {
            InspectorateRowsAreListedToItsUsersAndAllToMain(new ConsiderBLL(rights, uow), (name, inspectorate) => new Consider { Name = name, Inspectorate_Id = inspectorate });
            InspectorateRowsAreListedToItsUsersAndAllToMain(new ExplanationBLL(rights, uow), (name, inspectorate) => new Explanation { Name = name, Inspectorate_Id = inspectorate });
        }

        /// <summary>
        /// row builds an entity from a name only. The first refused save leaves nothing behind,
        /// which the final check on uow.Items confirms.
        /// </summary>
        private void OnlyMainInspectorateChangesRows<T>(IAbstractCRUDBLL<T> bll, Func<string, T> row) where T : Entity, new()
        {
            LogIn(OwnInspectorateId, false);
            Assert.False(Save(bll, row("Б")));
            LogIn(1, true);
            var second = row("Б");
            var first = row("А");
            Assert.True(Save(bll, second) && Save(bll, first));
            // The list is sorted by name: "А" comes before "Б", though "Б" was saved first.
            Assert.Equal(new[] { first, second }, bll.GetAll(null).Cast<T>());

            LogIn(OwnInspectorateId, false);
            Assert.Equal("Редактирование, удаление записей и операций других инспекций запрещено.", Delete(bll, first));
            LogIn(1, true);
            Assert.Null(Delete(bll, first));
            // Only "Б" is left: the refused save at the start stored nothing, and "А" was deleted
            // by the main login.
            Assert.Equal(new[] { second }, uow.Items<T>());
        }

        [Fact]
        public void ProtocolSupplementTemplatesAndRaidEventTypesAreChangedByMainInspectorateOnly()
        {
            OnlyMainInspectorateChangesRows(new ProtocolSupplementTemplateBLL(rights, uow), name => new ProtocolSupplementTemplate { Name = name });
            OnlyMainInspectorateChangesRows(new WorkOnLineRaidEventTypeBLL(rights, uow), name => new WorkOnLineRaidEventType { Name = name });
        }

        [Fact]
        public void RegistersListLatestPresentmentsAndHighestWorkOnLineNumbersFirst()
        {
            // Presentments are listed newest violation date first, and work-on-line rows by
            // highest Number first; each pair is stored in the opposite order.
            var early = Store(new PresentmentView { ViolationDate = new DateTime(2026, 1, 1) });
            var late = Store(new PresentmentView { ViolationDate = new DateTime(2026, 4, 1) });
            var low = Store(new WorkOnLineView { Number = 4 });
            var high = Store(new WorkOnLineView { Number = 12 });

            Assert.Equal(new[] { late, early }, new RegisterAdministrativePresentmentBLL(rights, uow).GetAll(new RegisterQueryParam()).Cast<PresentmentView>());
            Assert.Equal(new[] { high, low }, new WorkOnLineViewBLL(rights, uow).GetAll(new RegisterQueryParam()).Cast<WorkOnLineView>());
        }

        [Fact]
        public void PresentmentViolationObjectsAreValidatedAndFilledFromAttractionMark()
        {
            var bll = new PresentmentObjectViolationBLL(rights, uow);
            // Only WorkNumber is set. IsValidate is expected to report two missing fields, and
            // ValidateAttraction six, in the order given.
            var item = new PresentmentObjectViolation { WorkNumber = "5" };

            Assert.Equal(new[] { "Не заполнено поле Нарушения", "Не заполнено поле Инспекция" }, bll.IsValidate(item, new BaseParamValidate()).Message.Split(Environment.NewLine));
            Assert.Equal(new[] { "Нарушения", "Инспекция", "Регистрационный номер", "Год выпуска", "Место установки", "Степень потенциального биомеханического риска" },
                bll.ValidateAttraction(item, new BaseParamValidate()).Message.Split(Environment.NewLine).Select(x => x.Replace("Не заполнено поле ", "")));

            // The TypeMachinery row is stored with the Attraction value as its Id (3), so that the
            // fill step can attach that instance.
            var typeMachinery = Store(new TypeMachinery { Id = (long)TypeMachineryEnum.Attraction });
            var mark = Store(new AttractionMark { Name = "Сюрприз", AttractionMarkGroupText = "Механизированные" });
            // With a mark Id, the fill sets TypeMachinery_Id to 3 along with the stored
            // TypeMachinery, takes Name from the mark's Name and takes Mark from its
            // AttractionMarkGroupText.
            bll.FillAttractionBeforeSave(item, mark.Id);
            Assert.Equal((3L, "Сюрприз", "Механизированные"), (item.TypeMachinery_Id.Value, item.Name, item.Mark));
            Assert.Same(typeMachinery, item.TypeMachinery);
            // With no mark Id, Name becomes the placeholder "ОТСУТСТВУЕТ".
            bll.FillAttractionBeforeSave(item, null);
            Assert.Equal("ОТСУТСТВУЕТ", item.Name);
        }
    }
}
