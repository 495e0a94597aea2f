// Stand-in for TextMesh Pro. Text holds its string, and the <link="id">…</link> tags in it are
// parsed into textInfo.linkInfo. There is no layout: FindIntersectingLink treats the pointer's x
// as the index of the character under it (one unit a character of the text without its tags).
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : Object { }

    public struct TMP_LinkInfo
    {
        internal string Id;
        internal int FirstCharacterIndex, Length;
        public string GetLinkID() => Id;
    }

    public class TMP_TextInfo
    {
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
    }

    public class TMP_Text : MaskableGraphic
    {
        string _text = "";
        public TMP_FontAsset font { get; set; }
        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();

        public string text
        {
            get => _text;
            // Link info is rebuilt each time the text is set, whereas TextMesh Pro fills textInfo
            // only when it regenerates the text's mesh.
            set { _text = value ?? ""; ParseLinks(); }
        }
        public void SetText(string value) => text = value;
        /// <summary>
        /// Both calls do nothing in this stub; in TextMesh Pro they refresh the font asset and the
        /// mesh padding.
        /// </summary>
        public void UpdateFontAsset() { }
        public void UpdateMeshPadding() { }

        void ParseLinks()
        {
            var links = new List<TMP_LinkInfo>();
            var plain = 0;
            var tags = new Regex("<link=\"?([^\">]*)\"?>(.*?)</link>|<[^>]+>", RegexOptions.Singleline);
            var last = 0;
            foreach (Match m in tags.Matches(_text))
            {
                plain += m.Index - last;
                last = m.Index + m.Length;
                if (!m.Groups[1].Success) continue;
                var inner = Regex.Replace(m.Groups[2].Value, "<[^>]+>", "");
                links.Add(new TMP_LinkInfo { Id = m.Groups[1].Value, FirstCharacterIndex = plain, Length = inner.Length });
                plain += inner.Length;
            }
            textInfo.linkInfo = links.ToArray();
        }

        internal int LinkAt(int characterIndex)
        {
            for (int i = 0; i < textInfo.linkInfo.Length; i++)
            {
                var l = textInfo.linkInfo[i];
                if (characterIndex >= l.FirstCharacterIndex && characterIndex < l.FirstCharacterIndex + l.Length) return i;
            }
            return -1;
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public static class TMP_TextUtilities
    {
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera) => text.LinkAt((int)position.x);
    }
}
