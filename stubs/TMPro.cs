// Stand-in for TextMeshPro: a UI text that the screen shows.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";

        internal override string Show() => $"\"{text}\"";
    }
}
