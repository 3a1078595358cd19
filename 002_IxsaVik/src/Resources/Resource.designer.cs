namespace IxsaVik.Droid
{
	public partial class Resource
	{
		public partial class Id
		{
			public const int sliding_tabs = 2131296300;
			public const int toolbar = 2131296301;
		}

		public partial class Layout
		{
			public const int Tabbar = 2131361800;
			public const int Toolbar = 2131361801;
		}
	}
}
