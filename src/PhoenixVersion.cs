/*
 * Implements IPhoenixVersion by holding an IPhoenixVersion it is given; tests resolve it under
 * "PhoenixVersionImplementation".
 */
using Galmeria.Phoenix.Application.ApplicationCore;

namespace Galmeria.Phoenix.Application.Composition
{
    public sealed class PhoenixVersion : IPhoenixVersion
    {
        private readonly IPhoenixVersion phoenixVersion;

        public PhoenixVersion(IPhoenixVersion phoenixVersion)
        {
            this.phoenixVersion = phoenixVersion;
        }
    }
}
