// The pool namespaces that files import: the pools themselves are in DALRITRO.Utilities, so these
// hold nothing.
namespace SC.Pools
{
}

namespace SC.Pools.Factories
{
}

namespace SC.Pools.Interfaces
{
}
