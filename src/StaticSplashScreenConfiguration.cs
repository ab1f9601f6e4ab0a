/*
 * Registers splash screen settings and version services with a DryIoc container, each as a
 * singleton built by a delegate. The IPhoenixVersion registrations form a chain: the unkeyed
 * service wraps the keyed implementation, which wraps an optional expiry implementation.
 */
using Galmeria.Phoenix.Application.ApplicationCore;
using DryIoc;

namespace Galmeria.Phoenix.Application.Composition
{
    public sealed class StaticSplashScreenConfiguration
    {
        public void RegisterExports(IRegistrator builder)
        {
            builder.Register(typeof(ISplashScreenSettingsFile), new DelegateFactory((r) => new SplashScreenSettingsFile(), Reuse.Singleton));
            builder.Register(typeof(ISplashScreenSettingsStorage), new DelegateFactory((r) => new SplashScreenSettingsStorage(r.Resolve<ISplashScreenSettingsFile>()), Reuse.Singleton));

            // If nothing is registered under the expiry key, the constructor gets null instead of
            // resolution failing.
            builder.Register(typeof(IPhoenixVersion), new DelegateFactory((r) => new PhoenixVersion(r.Resolve<IPhoenixVersion>("PhoenixVersionExpiryImplementation", IfUnresolved.ReturnDefaultIfNotRegistered)), Reuse.Singleton), serviceKey: "PhoenixVersionImplementation");
            builder.Register(typeof(IPhoenixVersion), new DelegateFactory((r) => new Galmeria.Phoenix.Application.ApplicationCore.PhoenixVersion(r.Resolve<IPhoenixVersion>("PhoenixVersionImplementation", IfUnresolved.ReturnDefaultIfNotRegistered)), Reuse.Singleton));
        }
    }
}
