// A namespace that files import and that holds nothing they use.
namespace SC.Math.Geometry
{
}
