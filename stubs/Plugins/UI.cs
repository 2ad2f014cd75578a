// Stand-in of the engine's UI package: two scripts import the namespace and use nothing from it.
namespace UnityEngine.UI
{
}
