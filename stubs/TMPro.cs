// Stand-in for TextMeshPro: a label whose text the scripts write.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
    }
}
