/*
 * Holds configuration item view data in three levels. A ConfigItemGroup holds ConfigItems of one
 * CI type. Each ConfigItem holds info, Ava and Cap lists of ConfigItemPearValue entries along with
 * state, snapshot and error text for each side. A ConfigItemPearValue is one titled value with
 * code, unit, detail URL and a chart flag. The constructors create empty lists so callers can add
 * items at once.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IxsaVik.ViewModel.ModelDefine
{
    public class ConfigItem
    {
        /// <summary>
        /// All three lists start empty rather than null, so code can call Add or iterate without a
        /// null check unless a setter later assigns null.
        /// </summary>
        public ConfigItem()
        {
            xAvaItems = new List<ConfigItemPearValue>();
            xCapItems = new List<ConfigItemPearValue>();
            xInfoItems = new List<ConfigItemPearValue>();
        }
        public bool isActive { get; set; } = false;
        public List<ConfigItemPearValue> xInfoItems { get; set; }
        public List<ConfigItemPearValue> xAvaItems { get; set; }
        public List<ConfigItemPearValue> xCapItems { get; set; }

        public string xGuid { get; set; }
        public string xCITypeText { get; set; }
        public string xCITypeKey { get; set; }
        public string xIcon { get; set; }
        public string xTitle { get; set; }
        public string xAvaUpdateDateTime { get; set; }
        public string xCapUpdateDateTime { get; set; }
        public string xAvaErrorMsg { get; set; }
        public string xCapErrorMsg { get; set; }
        /// <summary>
        /// Ava and Cap states are ints and default to 0 until set.
        /// </summary>
        public int xAvaState { get; set; }
        public int xCapState { get; set; }
        public string xAvaSnapShot { get; set; }
        public string xCapSnapShot { get; set; }

        /// <summary>
        /// A public field, not a property, unlike the other members.
        /// </summary>
        public string xMemo;
    }

    public class ConfigItemGroup
    {
        /// <summary>
        /// The item list starts empty, so groups can be filled straight after construction.
        /// </summary>
        public ConfigItemGroup()
        {
            xItems = new List<ConfigItem>();
        }
        public string xCITypeText { get; set; }
        public string xCITypeKey { get; set; }
        public string xIcon { get; set; }
        public string xAvaUpdateDateTime { get; set; }
        public string xCapUpdateDateTime { get; set; }
        public List<ConfigItem> xItems { get; set; }
    }
    public class ConfigItemPearValue
    {
        public string xTitle { get; set; }
        private string _xTitleNick;
        /// <summary>
        /// The getter falls back to xTitle when no usable nickname is stored. For example, after
        /// setting "  " the getter returns xTitle, and after setting "CPU" it returns "CPU". The
        /// stored value itself is kept unchanged.
        /// </summary>
        public string xTitleNick
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_xTitleNick))
                {
                    return xTitle;
                }
                return _xTitleNick;

            }
            set
            {
                _xTitleNick = value;
            }
        }
        public string xCode { get; set; }
        public string xValue { get; set; }
        public string xUnit { get; set; }
        public string xCodeValue { get; set; }
        public string xDetailUrl { get; set; }
        public bool xIsChart { get; set; }

    }
}
