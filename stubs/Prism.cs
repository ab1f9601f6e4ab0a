// Stand-in for Prism's modularity and pub-sub event contracts, which no registry here serves:
// only what this project and its caller use.
namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }
}

namespace Microsoft.Practices.Prism.PubSubEvents
{
    public interface IEventAggregator
    {
    }

    public sealed class EventAggregator : IEventAggregator
    {
    }
}
