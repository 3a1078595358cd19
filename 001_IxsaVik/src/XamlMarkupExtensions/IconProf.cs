namespace IxsaVik.XamlMarkupExtensions
{
    /// <summary>
    /// 图标的键，IconImage.Icon 使用（FontAwesomeModule）
    /// </summary>
    public static class IconProf
    {
        /// <summary>
        /// Each constant's string is the icon key itself, so renaming a constant is harmless but
        /// changing its string changes the icon.
        /// </summary>
        public static class NiShading
        {
            public const string fa_pie_chart = "fa-pie-chart";
            public const string fa_check_circle = "fa-check-circle";
            public const string fa_exclamation_circle = "fa-exclamation-circle";
            public const string fa_minus_circle = "fa-minus-circle";
            /// <summary>
            /// The only key here without the fa- prefix.
            /// </summary>
            public const string ne_flow = "ne-flow";
        }
    }
}
