namespace BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces
{
    /// <summary>
    /// Generates a pipe pattern section by section into its director.
    /// </summary>
    public interface IPatternGenerator
    {
        void SetPatternDirector(IPatternDirector patternDirector);

        /// <summary>
        /// Adds the next section; false when the pattern is complete.
        /// </summary>
        bool GenerateNextSection();
    }
}
