/*
 * Provides each test class instance with its own in-memory unit of work and empty rights list. The
 * constructor logs in a non-main inspector of inspectorate 5, and Store saves and commits entities
 * one at a time.
 */
using System.Collections.Generic;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Domain.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Tests
{
    /// <summary>
    /// Единица работы в памяти, которую заполняет тест, и текущий пользователь
    /// </summary>
    public abstract class TestData
    {
        protected const long OwnInspectorateId = 5;
        /// <summary>
        /// xUnit creates a new instance per test, so stored data never crosses tests.
        /// </summary>
        protected readonly UnitOfWorkBase uow = new UnitOfWorkBase();
        protected readonly List<UserRights> rights = new List<UserRights>();

        protected TestData()
        {
            LogIn(OwnInspectorateId, false);
        }

        /// <summary>
        /// Writes the static Current.Inspector, so the last call wins for all code that reads it.
        /// Non-main logins use code 7.
        /// </summary>
        protected static void LogIn(long inspectorateId, bool main)
        {
            var code = main ? (int)InspectorateCode.MAIN_INSPECTORATE : 7;
            Current.Inspector = new Inspector
            {
                FullName = "Иванов Иван Иванович",
                Post = "Старший инспектор",
                Inspectorate = new Inspectorate { Id = inspectorateId, Name = "Инспекция " + inspectorateId, Code = code }
            };
        }

        /// <summary>
        /// Сохраняет записи и фиксирует единицу работы
        /// </summary>
        protected T Store<T>(T item) where T : Entity
        {
            uow.Save(item);
            // Committing on each call makes every stored entity complete on its own. The same
            // instance is returned, so tests use its Id and collections.
            uow.Commit();
            return item;
        }
    }
}
