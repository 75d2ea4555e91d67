// Stand-in for the UPersian plug-in's right-to-left Text: it shows what is set through the
// project's own StringCodec.ToPersianText.
using UnityEngine.UI;

namespace UPersian.Components
{
    public class RtlText : Text
    {
        public string BaseText { get; private set; } = string.Empty;

        public override string text
        {
            get => base.text;
            set
            {
                BaseText = value;
                base.text = value.ToPersianText();
            }
        }
    }
}
