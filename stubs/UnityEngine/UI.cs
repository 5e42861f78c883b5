// Stand-in for the Unity engine's UI namespace: the scripts name it, and use nothing from it.
namespace UnityEngine.UI
{
}
