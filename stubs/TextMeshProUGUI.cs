// A plain stand-in for TextMeshPro's UI text (TMPro): a component that is shown or hidden.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
    }
}
