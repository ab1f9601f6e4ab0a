/*
 * Declares two empty query interfaces, one per configuration model namespace.
 */
namespace Galmeria.Phoenix.Configuration.HipcModel
{
    public interface IQueryHipcModel
    {
    }
}

namespace Galmeria.Phoenix.Configuration.VariabilityModel
{
    public interface IQueryVariabilityModel
    {
    }
}
