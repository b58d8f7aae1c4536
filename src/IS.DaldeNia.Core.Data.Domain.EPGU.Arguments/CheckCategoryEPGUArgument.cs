/*
 * Carries an applicant's name and birth date together with the category and exam flags that
 * ICheckCategoryArgument reads. Setters are added so the values can be filled in one field at a
 * time.
 */
using System;

namespace IS.DaldeNia.Core.Data.Domain.EPGU.Arguments
{
    /// <summary>
    /// Проверка наличия удостоверения запрошенных категорий у заявителя
    /// </summary>
    public class CheckCategoryEPGUArgument : ICheckCategoryArgument
    {
        /// <summary>
        /// The name parts and BirthDate are not part of ICheckCategoryArgument. Code that holds
        /// only the interface cannot see them.
        /// </summary>
        public string Surname { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public DateTime? BirthDate { get; set; }

        /// <summary>
        /// Each flag is bool?, so null stays distinct from false. Every category property is
        /// followed by its Theory and Practice flags.
        /// </summary>
        public bool? AI { get; set; }

        public bool? TheoryAI { get; set; }

        public bool? PracticeAI { get; set; }

        public bool? AII { get; set; }

        public bool? TheoryAII { get; set; }

        public bool? PracticeAII { get; set; }

        public bool? AIII { get; set; }

        public bool? TheoryAIII { get; set; }

        public bool? PracticeAIII { get; set; }

        public bool? AIV { get; set; }

        public bool? TheoryAIV { get; set; }

        public bool? PracticeAIV { get; set; }

        /// <summary>
        /// Categories B through F each have two theory flags, OperationOfCar and SafeExploitation,
        /// where the A categories have one.
        /// </summary>
        public bool? B { get; set; }

        public bool? TheoryBOperationOfCar { get; set; }

        public bool? TheoryBSafeExploitation { get; set; }

        public bool? PracticeB { get; set; }

        public bool? C { get; set; }

        public bool? TheoryCOperationOfCar { get; set; }

        public bool? TheoryCSafeExploitation { get; set; }

        public bool? PracticeC { get; set; }

        public bool? D { get; set; }

        public bool? TheoryDOperationOfCar { get; set; }

        public bool? TheoryDSafeExploitation { get; set; }

        public bool? PracticeD { get; set; }

        public bool? E { get; set; }

        public bool? TheoryEOperationOfCar { get; set; }

        public bool? TheoryESafeExploitation { get; set; }

        public bool? PracticeE { get; set; }

        public bool? F { get; set; }

        public bool? TheoryFOperationOfCar { get; set; }

        public bool? TheoryFSafeExploitation { get; set; }

        public bool? PracticeF { get; set; }

        /// <summary>
        /// TheoryPDD and the two ElectricDrive flags stand alone, with no category property of
        /// their own.
        /// </summary>
        public bool? TheoryPDD { get; set; }

        public bool? TheoryElectricDrive { get; set; }

        public bool? PracticeElectricDrive { get; set; }
    }
}
