/*
 * Tests the business logic for articles of violations: the create form's flags, adding custom
 * articles, editing by copying posted fields onto the stored article, deleting only custom
 * articles, list ordering, and tying templates to an article. The constructor stores article 10
 * and calls LogIn(1, true), the login under which adds are expected to succeed. Tests that expect
 * a refusal switch to LogIn(OwnInspectorateId, false). Saves use an empty query and a new
 * BaseParamValidate, and results are read from IsSaved and Message.
 */
using System;
using System.Linq;
using IS.DaldeNia.BLL.AdministrativeViolation.CreateParam;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery.AdministrativeViolation;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.Core.Data.Enum;
using Xunit;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Tests
{
    public class ArticleTests : TestData
    {
        /// <summary>
        /// The fixed Id 10 lets the add test expect the next record to get Id 11, and the IsTaxi
        /// flag lets the edit test show that the flag is cleared.
        /// </summary>
        private readonly ArticleViolations stored = new ArticleViolations { Id = 10, Number = "12.31", IsTaxi = true };

        public ArticleTests()
        {
            Store(stored);
            LogIn(1, true);
        }

        private ArticleViolationsBLL Bll => new ArticleViolationsBLL(rights, uow);

        private static QueryParamDeserialize Query => new QueryParamDeserialize("");

        /// <summary>
        /// TypeForm is matched without regard to case: both "Create" and "create" are accepted,
        /// while "edit" throws.
        /// </summary>
        private ArticleViolations CreateForm(string typeForm, string articleType) =>
            Bll.GetItemForCreate(new ArticleViolationCreateParam { TypeForm = typeForm, ArticleType = articleType });

        [Fact]
        public void CreateFormGivesActiveCustomArticleOfType()
        {
            var article = CreateForm("Create", "IsAttraction");

            // A new form is expected to be a custom, active article with only the requested flag
            // set.
            Assert.True(article.IsCustomerArticle && article.IsActive && article.IsAttraction);
            Assert.False(article.AllowHalfFine || article.IsTaxi);
            Assert.True(CreateForm("create", "IsTaxi").IsTaxi);
            Assert.Equal("Тип формы не create.", Assert.Throws<Exception>(() => CreateForm("edit", "IsTaxi")).Message);
            // An ArticleType that names no known flag, here "IsBus", throws.
            Assert.Equal("Тип типа статьи.", Assert.Throws<Exception>(() => CreateForm("create", "IsBus")).Message);
            Assert.Equal("Тип параметров не ArticleViolationCreateParam.", Assert.Throws<Exception>(() => Bll.GetItemForCreate(new OperationCreateParam())).Message);
        }

        [Fact]
        public void AddStoresCustomArticleUnderNewIdForMainInspectorateOnly()
        {
            var article = new ArticleViolations { IsTaxi = true };

            // The posted article does not set IsCustomerArticle, yet it is stored as a custom
            // article. With only Id 10 in the store, the new article gets Id 11.
            Assert.True(Bll.SaveWithPrepareItem(article, ExecuteType.ToAdd, Query, new BaseParamValidate()).IsSaved);
            Assert.Equal(11, article.Id);
            Assert.True(article.IsCustomerArticle);
            Assert.Same(article, uow.GetById<ArticleViolations>(11));

            // Both flags set, or neither set, gives the same refusal, so exactly one of IsTaxi and
            // IsAttraction is required.
            Assert.Equal("Некорректно указана принадлежность статьи (Такси, Аттракцион)",
                Bll.SaveWithPrepareItem(new ArticleViolations { IsTaxi = true, IsAttraction = true }, ExecuteType.ToAdd, Query, new BaseParamValidate()).Message);
            Assert.Equal("Некорректно указана принадлежность статьи (Такси, Аттракцион)",
                Bll.SaveWithPrepareItem(new ArticleViolations(), ExecuteType.ToAdd, Query, new BaseParamValidate()).Message);
            // Under the other login even a valid attraction article is refused, and the store
            // still holds 2 articles (10 and 11).
            LogIn(OwnInspectorateId, false);
            Assert.False(Bll.SaveWithPrepareItem(new ArticleViolations { IsAttraction = true }, ExecuteType.ToAdd, Query, new BaseParamValidate()).IsSaved);
            Assert.Equal(2, uow.Items<ArticleViolations>().Count());
        }

        [Fact]
        public void EditCopiesPostedFlagsAndFieldsOntoStoredArticle()
        {
            // The posted article carries the stored Id and leaves IsTaxi false. Because the edit
            // copies that false value too, it clears the stored IsTaxi flag.
            var posted = new ArticleViolations { Id = stored.Id, IsAttraction = true, Number = "12.32", TypePerson_Id = 2, Fine = 1500, OrderNumber = 4 };

            Assert.True(Bll.SaveWithPrepareItem(posted, ExecuteType.ToSave, Query, new BaseParamValidate()).IsSaved);
            // The edit changes the stored instance in place and adds no second record.
            Assert.Same(stored, uow.Items<ArticleViolations>().Single());
            Assert.True(stored.IsAttraction && !stored.IsTaxi);
            Assert.Equal(("12.32", 2L, 1500m, 4), (stored.Number, stored.TypePerson_Id.Value, stored.Fine.Value, stored.OrderNumber.Value));
        }

        [Fact]
        public void OnlyCustomArticleIsDeleted()
        {
            var custom = Store(new ArticleViolations { IsCustomerArticle = true, IsTaxi = true });

            // Article 10 has no IsCustomerArticle flag, so deleting it is refused, while the
            // custom article added below is deleted.
            Assert.Equal("Не указан признак пользовательской статьи", Bll.DeleteItem(stored.Id, new BaseParamValidate(), Query).Message);
            Assert.True(Bll.DeleteItem(custom.Id, new BaseParamValidate(), Query).IsSaved);
            Assert.Same(stored, uow.Items<ArticleViolations>().Single());
        }

        [Fact]
        public void ListIsSortedByPersonTypeArticleNumber()
        {
            // The sort key is compared as text, so "1 12.31" comes before "2 12.31", whatever
            // order the records were stored in.
            stored.PersonTypeArticleViolationsNumber = "2 12.31";
            var first = Store(new ArticleViolations { PersonTypeArticleViolationsNumber = "1 12.31" });

            Assert.Equal(new[] { first, stored }, Bll.GetAll(new ArticleViolationBaseQueryParam()).Cast<ArticleViolations>());
        }

        [Fact]
        public void TemplatesAreTiedToStoredArticleByMainInspectorateOnly()
        {
            // Both templates refer to a new ArticleViolations that carries only the stored Id. The
            // save is expected to replace it with the stored instance.
            var established = new EstablishedTemplate { ArticleViolations = new ArticleViolations { Id = stored.Id } };
            var violation = new ViolationTemplate { ArticleViolations = new ArticleViolations { Id = stored.Id } };

            Assert.True(new EstablishedTemplateBLL(rights, uow).SaveWithPrepareItem(established, ExecuteType.ToAdd, Query, new BaseParamValidate()).IsSaved);
            Assert.True(new ViolationTemplateBLL(rights, uow).SaveWithPrepareItem(violation, ExecuteType.ToAdd, Query, new BaseParamValidate()).IsSaved);
            Assert.Same(stored, established.ArticleViolations);
            Assert.Same(stored, violation.ArticleViolations);

            // Under the other login, adds to both template lists are refused.
            LogIn(OwnInspectorateId, false);
            Assert.False(new EstablishedTemplateBLL(rights, uow).SaveWithPrepareItem(new EstablishedTemplate(), ExecuteType.ToAdd, Query, new BaseParamValidate()).IsSaved);
            Assert.False(new ViolationTemplateBLL(rights, uow).SaveWithPrepareItem(new ViolationTemplate(), ExecuteType.ToAdd, Query, new BaseParamValidate()).IsSaved);
        }
    }
}
