/*
 * A user control exposing an object-valued MainAreaContent dependency property whose value becomes
 * the control's own Content once initialization completes.
 */
namespace Valnetia.Pages.Main
{
	using System;
	using System.Windows;
	using System.Windows.Controls;

	public partial class CommonHeaderParts : UserControl
	{
		public static readonly DependencyProperty MainAreaContentProperty = DependencyProperty.Register("MainAreaContent", typeof(object), typeof(CommonHeaderParts), new PropertyMetadata(null));

		/// <summary>
		/// 主区域
		/// </summary>
		public object MainAreaContent
		{
			get { return GetValue(MainAreaContentProperty); }
			set { SetValue(MainAreaContentProperty, value); }
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			// The value is copied only here, because the property has no change callback, so later
			// assignments are not shown; if it was never set, its null default clears Content.
			Content = MainAreaContent;
		}

		public CommonHeaderParts()
		{
			this.InitializeComponent();
		}

		private void CommonHeaderParts_OnLoaded(object sender, RoutedEventArgs e)
		{

		}
	}
}
