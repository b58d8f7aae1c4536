/*
 * Exposes the category flags and their theory and practice exam flags as read-only nullable
 * booleans. Code that checks categories therefore depends only on these getters, not on any
 * setters of an implementation.
 */
namespace IS.DaldeNia.Core.Data.Domain.EPGU.Arguments
{
    /// <summary>
    /// Категории удостоверения: сама категория, экзамены по теории и практике
    /// </summary>
    public interface ICheckCategoryArgument
    {
        /// <summary>
        /// Getter-only members do not make the data immutable: an implementer such as
        /// CheckCategoryEPGUArgument still offers setters.
        /// </summary>
        bool? AI { get; }

        bool? TheoryAI { get; }

        bool? PracticeAI { get; }

        bool? AII { get; }

        bool? TheoryAII { get; }

        bool? PracticeAII { get; }

        bool? AIII { get; }

        bool? TheoryAIII { get; }

        bool? PracticeAIII { get; }

        bool? AIV { get; }

        bool? TheoryAIV { get; }

        bool? PracticeAIV { get; }

        /// <summary>
        /// B through F repeat the same shape: the category, two theory flags and one practice flag.
        /// </summary>
        bool? B { get; }

        bool? TheoryBOperationOfCar { get; }

        bool? TheoryBSafeExploitation { get; }

        bool? PracticeB { get; }

        bool? C { get; }

        bool? TheoryCOperationOfCar { get; }

        bool? TheoryCSafeExploitation { get; }

        bool? PracticeC { get; }

        bool? D { get; }

        bool? TheoryDOperationOfCar { get; }

        bool? TheoryDSafeExploitation { get; }

        bool? PracticeD { get; }

        bool? E { get; }

        bool? TheoryEOperationOfCar { get; }

        bool? TheoryESafeExploitation { get; }

        bool? PracticeE { get; }

        bool? F { get; }

        bool? TheoryFOperationOfCar { get; }

        bool? TheoryFSafeExploitation { get; }

        bool? PracticeF { get; }

        /// <summary>
        /// These three flags sit outside the per-category groups.
        /// </summary>
        bool? TheoryPDD { get; }

        bool? TheoryElectricDrive { get; }

        bool? PracticeElectricDrive { get; }
    }
}
