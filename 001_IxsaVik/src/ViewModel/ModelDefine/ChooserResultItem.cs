/*
 * A selectable tree node. Each item keeps its children in xItems and a separate private link to
 * its parent, and search text appended to a node is pushed up through every ancestor. xSearchText
 * falls back to xText while its own backing value is still empty, so the first append builds on
 * the display text.
 */
using System.Collections.Generic;
using IxsaVik.Core;

namespace IxsaVik.ViewModel.ModelDefine
{
    public class ChooserResultItem
    {
        public object xSimpleText;

        public ChooserResultItem()
        {
            xAllowSelect = true;
            xItems = new List<ChooserResultItem>();
        }

        public string xImageUrl { get; set; }

        public string xText { get; set; }
        private string _xSearchText = "";
        public string xSearchText
        {
            get
            {
                if (_xSearchText == "")
                {
                    return xText;
                }
                return _xSearchText;
            }
            set
            {
                _xSearchText = value;
            }
        }
        public string xGuid { get; set; }

        public string xTag { get; set; }

        public bool xAllowSelect { get; set; }

        public List<ChooserResultItem> xItems { get; set; }

        /// <summary>
        /// Set only through SetParentNode. Setting it does not add this item to the parent's
        /// xItems, so callers keep both links in step themselves.
        /// </summary>
        private ChooserResultItem xParentNode;

        public bool xIsOnline { get; set; }

        public string xPara1 { get; set; }

        public string xPara2 { get; set; }

        public object xPara3 { get; set; }

        public int xOrderBy { get; set; }

        public void SetParentNode(ChooserResultItem pNode)
        {
            this.xParentNode = pNode;
        }

        public ChooserResultItem GetParentNode()
        {
            return this.xParentNode;
        }

        /// <summary>
        /// Example: xText "Disk" with no search text yet. AppendSearchText("A") reads "Disk"
        /// through the fallback and stores "DiskA", then asks the parent to append "A" to its own
        /// text, and so on up to a node whose parent is null.
        /// </summary>
        public void AppendSearchText(string p)
        {
            this.xSearchText += p;
            if (this.xParentNode != null)
            {
                this.xParentNode.AppendSearchText(p);
            }
        }

        public bool xIsSelected { get; set; }

        public string xCode { get; set; }

        public bool isActive { get; set; }
        public string xPrompt { get; set; } //多选添加时的help文本提示

        public bool IsVisiblePrompt { get { return ObjectExtender.CheckStringIsNone(this.xPrompt) == false; } }
    }
}
