// Stand-in for the Unity engine: the base of the UI controls the user acts on.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
    }
}
