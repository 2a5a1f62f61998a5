using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Services;
using BelviLix.AutoDesign.Feedback.Interfaces.Factories;
using BelviLix.AutoDesign.Feedback.Services;
using BelviLix.AutoDesign.Logic.Services;
using BelviLix.AutoDesign.Models.Preparations.Interfaces.Services;
using SyveRia.Adapter.Interfaces;

namespace BelviLix.AutoDesign.Logic.Factories.Internal;

/// <summary>
///  Concrete factory that can create a <see cref="AutomaticDesignRouter"/> object.
/// </summary>
public class AutomaticDesignRouterFactory
{
    /// <summary>
    ///  Constructor for creating a new instance of this factory.
    /// </summary>
    /// <param name="container">
    ///     Reference to the dependency injection container that should be passed on for the
    ///     component that shall be resolved by this factory, if not null.
    /// </param>
    public AutomaticDesignRouterFactory(IDIContainer container)
    {
        // The container is stored without a null check, so a null container only fails later when
        // Create() calls Resolve on it.
        Container = container;
    }
    

    #region Properties
    
    // Cached dependency injection container reference for the component that will be resolved.
    private IDIContainer Container { get; }
    
    #endregion
    
    
    /// <summary>
    ///  Creates a new instance of the <see cref="AutomaticDesignRouter"/> object.
    /// </summary>
    /// <returns>
    ///     A new instance of the <see cref="AutomaticDesignRouter"/> object, if successful. Otherwise, an exception
    ///     will be thrown.
    /// </returns>
    public AutomaticDesignRouter Create() => Create(Container);

    
    #region Private methods
    
    // Internal object creation method to ensure that the object is only ever created in a std'ized way.
    internal static AutomaticDesignRouter Create(IDIContainer container)
    {
        // The two IAutoDesignService types share a simple name, so each is fully qualified to pick
        // the right adapter. The argument order must match the AutomaticDesignRouter constructor's
        // parameter order.
        return new AutomaticDesignRouter(
                    container.Resolve<IAppServices>(),
                    container.Resolve<MADResultFactory>(),
                    container.Resolve<IMADParameterPreparationService>(),
                    container.Resolve<IMADResultPreparationService>(),
                    container.Resolve<IFeedbackFactory>(),
                    container.Resolve<IFeedbackService>(),
                    container.Resolve<SyveRia.Adapter.Interfaces.IAutoDesignService>(),
                    container.Resolve<Engine.Adapter.Interfaces.Services.IAutoDesignService>()
               );
    }
    
    #endregion
}
