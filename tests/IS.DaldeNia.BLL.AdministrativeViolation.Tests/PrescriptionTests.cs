using System.Linq;
using IS.DaldeNia.BLL.AdministrativeViolation.CreateParam;
using IS.DaldeNia.BLL.AdministrativeViolation.Prescription;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery.AdministrativeViolation;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.Core.Data.Enum;
using Xunit;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Tests
{
    public class PrescriptionTests : TestData
    {
        private readonly PersonView person;
        private readonly TypePerson typePerson;
        private readonly Car car;

        public PrescriptionTests()
        {
            person = Store(new PersonView { PersonGroup_Id = 2 });
            typePerson = Store(new TypePerson());
            car = Store(new Car { Name = "КАМАЗ 65115" });
        }

        private AdministrativePrescriptionBLL Bll => new AdministrativePrescriptionBLL(rights, uow);

        private AdministrativePrescription CreateForm() =>
            Bll.GetItemForCreate(new AdministrativePrescriptionCreateParam { Person_Id = person.Id, TypePerson_Id = typePerson.Id });

        private ResultSave Save(AdministrativePrescription prescription, ExecuteType executeType, string json) =>
            Bll.SaveWithPrepareItem(prescription, executeType, new QueryParamDeserialize(json), new BaseParamValidate());

        private string CarViolation() =>
            "{\"TypeMachinery_Id\": 1, \"Car_Id\": " + car.Id + ", \"Mark\": \"КАМАЗ\", \"ViolationType\": [{\"Id\": 1}]}";

        [Fact]
        public void SavesCreatedPrescriptionWithCarViolationAndListsIt()
        {
            var result = Save(CreateForm(), ExecuteType.ToAdd, "{\"UpdatedViolations\": [" + CarViolation() + "]}");

            Assert.True(result.IsSaved, result.Message);
            var saved = Assert.IsType<AdministrativePrescription>(result.Item);
            var violation = Assert.Single(saved.PrescriptionObjectViolation);
            Assert.Equal("КАМАЗ 65115", violation.Name);
            Assert.Equal(saved.Id, violation.AdministrativePrescription_Id);
            Assert.Same(violation, uow.Items<PrescriptionObjectViolation>().Single());
            Assert.Equal(OwnInspectorateId, saved.Inspectorate_Id);
            Assert.Same(saved, Bll.GetAll(new PrescriptionQueryParam()).Cast<AdministrativePrescription>().Single());
        }
    }
}
