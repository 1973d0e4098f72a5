/*
 * Models the object a violation concerns. One abstract base holds the machinery type, descriptive
 * fields, optional links to a car, equipment or attraction, and the violation types. Each subclass
 * ties that base to a prescription, an admonishment or nothing. Every link is kept twice, as a
 * nullable id and as a navigation property.
 */
using System.Collections.Generic;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Объект нарушения: машина, оборудование или аттракцион
    /// </summary>
    public abstract class ObjectViolation : Entity
    {
        /// <summary>
        /// The example sends TypeMachinery_Id 1, which is TypeMachineryEnum.Car, together with
        /// Car_Id.
        /// </summary>
        public long? TypeMachinery_Id { get; set; }
        public TypeMachinery TypeMachinery { get; set; }
        public string Name { get; set; }
        public string Mark { get; set; }
        public string WorkNumber { get; set; }
        public string RegistrationNumber { get; set; }
        public int? IssueYear { get; set; }
        public string InstallationPosition { get; set; }
        public long? PotentialBiomechanicalRisk_Id { get; set; }
        public string InspectorateName { get; set; }
        public long? Car_Id { get; set; }
        public Car Car { get; set; }
        public long? Equipment_Id { get; set; }
        public Equipment Equipment { get; set; }
        public long? Attraction_Id { get; set; }
        public Attraction Attraction { get; set; }
        /// <summary>
        /// Initialised to an empty HashSet, so a new object never starts with a null collection.
        /// </summary>
        public ICollection<ViolationType> ViolationType { get; set; } = new HashSet<ViolationType>();
    }

    public class PrescriptionObjectViolation : ObjectViolation
    {
        /// <summary>
        /// Id of the owning prescription; the example prints it for each stored violation.
        /// </summary>
        public long? AdministrativePrescription_Id { get; set; }
        public AdministrativePrescription AdministrativePrescription { get; set; }
    }

    public class AdmonishmentObjectViolation : ObjectViolation
    {
        public long? AdministrativeAdmonishment_Id { get; set; }
        public AdministrativeAdmonishment AdministrativeAdmonishment { get; set; }
        /// <summary>
        /// Only the admonishment variant also keeps its violations as text.
        /// </summary>
        public string Violations { get; set; }
    }

    /// <summary>
    /// Has no owner link, unlike the prescription and admonishment variants.
    /// </summary>
    public class PresentmentObjectViolation : ObjectViolation
    {
    }

    /// <summary>
    /// Вид нарушения
    /// </summary>
    public class ViolationType : Entity
    {
    }

    public class TypeMachinery : Entity
    {
    }

    public class Car : Entity
    {
        public string Name { get; set; }
    }

    public class Equipment : Entity
    {
        public string Name { get; set; }
        public EquipmentMark EquipmentMark { get; set; }
    }

    public class EquipmentMark : Entity
    {
        public string Name { get; set; }
    }

    public class Attraction : Entity
    {
        public AttractionMark AttractionMark { get; set; }
    }

    public class AttractionMark : Entity
    {
        public string Name { get; set; }
        public string AttractionMarkGroupText { get; set; }
    }
}
