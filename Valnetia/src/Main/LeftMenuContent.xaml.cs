/*
 * Runs a two-level side menu bound to a LeftMenuViewModel, turning button checks and redirects
 * into menu events. Each path resolves the final menu item and stores its ids in MenuDataId and
 * FinalMenuDataId. Events fire only when the final id changes, or when the previous final id is
 * zero or listed in allowReClick. PreviewMenuClick fires first, and a handler that sets Handled
 * stops MenuClick.
 */
namespace Valnetia.Pages.Main
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using Valnetia.Skin.Windows.Controls;
	using Valnetia.ViewModels.Main;

	public partial class LeftMenuContent
	{
		/// <summary>
		/// Carries the resolved final menu item and is raised after PreviewMenuClick unless a
		/// handler set Handled.
		/// </summary>
		public event Action<LeftMenuContent, MenuDataViewModel> MenuClick;
		public event Action<LeftMenuContent, LeftMenuEventArgs> PreviewMenuClick;

		/// <summary>
		/// Final-menu ids listed here skip the repeat check, so selecting them again while they are
		/// current still raises the events.
		/// </summary>
		private List<int> allowReClick = new List<int>{0,19};

		public LeftMenuContent()
		{
			this.InitializeComponent();
		}

		private void Border_Loaded(object sender, RoutedEventArgs e)
		{
			var viewModel = DataContext as LeftMenuViewModel;
			// Selects the first top-level entry as the start page on load; an empty list leaves
			// every id untouched and raises nothing.
			var defaultMenu = viewModel.MenuDataList.FirstOrDefault();
			if (null != defaultMenu)
			{
				//默认首页
				viewModel.MenuDataId = defaultMenu.Id;
				viewModel.SecondMenuDataId = defaultMenu.Id;
				viewModel.FinalMenuDataId = defaultMenu.Id;
				if (MenuClick != null)
					MenuClick(this, defaultMenu);
			}
		}

		private void ListItemMenu_OnChecked(object sender, RoutedEventArgs e)
		{
			var viewModel = DataContext as LeftMenuViewModel;
			var currentItem = sender as MenuButton;
			if (null != currentItem)
			{
				var item = currentItem.DataContext as MenuDataViewModel;
				//记录用户点击的菜单
				viewModel.MenuDataId = item.Id;
				// A top-level entry with children stands in for its first child: checking entry 5
				// with children 7 and 8 sends item 7 to MenuClick.
				var menuData = item;
				//如果有二级，则看是否有数据 有则取第一条 没有则去一级菜单
				if (item.MenuDataList != null && item.MenuDataList.Count > 0)
				{
					menuData = item.MenuDataList.First();
				}
				//如果点击的最终菜单和上一次不一样 那么开始执行
				if (viewModel.FinalMenuDataId != menuData.Id ||viewModel.FinalMenuDataId == 0 || allowReClick.Contains(viewModel.FinalMenuDataId)) //需要排除掉在数据中存在相同菜单id的菜单
				{
					// The id is stored before the preview, so a vetoed click still becomes the
					// current final menu and an identical repeat is then filtered.
					viewModel.FinalMenuDataId = menuData.Id;
					//这里判断是否能点击。
					if (PreviewMenuClick != null)
					{
						var leftArgs = new LeftMenuEventArgs();
						PreviewMenuClick(this, leftArgs);
						if (leftArgs.Handled)
						{
							//这里 可能是重定向到子菜单来执行的代码 所以需要取到最后一次执行的结果并进行判断
							return;
						}
					}
					if (MenuClick != null)
						MenuClick(this, menuData);
				}
			}
		}

		private void ListItemChildMenu_OnChecked(object sender, RoutedEventArgs e)
		{
			var viewModel = DataContext as LeftMenuViewModel;
			var currentItem = sender as MenuButton;
			if (null != currentItem)
			{
				// Child buttons skip the zero and allowReClick exceptions and leave MenuDataId
				// unchanged; only a different final id raises the events.
				var item = currentItem.DataContext as MenuDataViewModel;
				//如果点击的最终菜单和上一次不一样 那么开始执行
				if (viewModel.FinalMenuDataId != item.Id)
				{
					viewModel.FinalMenuDataId = item.Id;
					//这里判断是否能点击。
					if (PreviewMenuClick != null)
					{
						var leftArgs = new LeftMenuEventArgs();
						PreviewMenuClick(this, leftArgs);
						if (leftArgs.Handled)
						{
							//这里 可能是重定向到子菜单来执行的代码 所以需要取到最后一次执行的结果并进行判断
							return;
						}
					}
					if (MenuClick != null)
						MenuClick(this, item);
				}
			}
		}

		/// <summary>
		/// 重定向菜单
		/// </summary>
		/// <param name="menuId"></param>
		/// <param name="subMenuId"></param>
		/// <param name="reload"></param>
		public void Redirect(int menuId, int subMenuId, bool reload = true)
		{
			var viewModel = DataContext as LeftMenuViewModel;
			// A subMenuId of -1, or a parent with no children, targets the parent itself;
			// otherwise an unmatched child id leaves menuData null.
			var parentMenuData = viewModel.MenuDataList.FirstOrDefault(x => x.Id == menuId);
			var menuData = parentMenuData;
			if (parentMenuData != null && subMenuId != -1 && parentMenuData.MenuDataList != null && parentMenuData.MenuDataList.Count > 0)
			{
				menuData = parentMenuData.MenuDataList.FirstOrDefault(x => x.Id == subMenuId);
			}

			if (menuData != null)
			{
				//如果点击的最终菜单和上一次不一样 那么开始执行
				if (viewModel.FinalMenuDataId != menuData.Id || viewModel.FinalMenuDataId == 0 || allowReClick.Contains(viewModel.FinalMenuDataId)) //需要排除掉在数据中存在相同菜单id的菜单
				{
					// With reload false only the ids change and neither event is raised.
					viewModel.MenuDataId = parentMenuData.Id;
					viewModel.FinalMenuDataId = menuData.Id;
                        //这里判断是否能点击。
                        if (PreviewMenuClick != null & reload)
                        {
                            var leftArgs = new LeftMenuEventArgs();
                            PreviewMenuClick(this, leftArgs);
                            if (leftArgs.Handled)
                            {
                                //这里 可能是重定向到子菜单来执行的代码 所以需要取到最后一次执行的结果并进行判断
                                return;
                            }
                        }
                    if (MenuClick != null & reload)
						MenuClick(this, menuData);
				}
			}
			else
			{
				// An unknown menu or child sets the final id to -1, so the next selection of any
				// real menu passes the repeat check.
				viewModel.FinalMenuDataId = -1;
			}
		}

		/// <summary>
		/// 重定向
		/// </summary>
		/// <param name="previewMenuClick">是否执行预先的行为</param>
		public void ReRedirect(bool previewMenuClick = true)
		{
			var viewModel = DataContext as LeftMenuViewModel;
			// Replays the stored selection with no repeat check; previewMenuClick false skips only
			// the veto step, and MenuClick is still raised.
			var menuId = viewModel.MenuDataId;
			var finalMenuId = viewModel.FinalMenuDataId;
			var parentMenuData = viewModel.MenuDataList.FirstOrDefault(x => x.Id == menuId);
			var menuData = parentMenuData;
			if (parentMenuData != null && finalMenuId != -1 && parentMenuData.MenuDataList != null && parentMenuData.MenuDataList.Count > 0)
			{
				menuData = parentMenuData.MenuDataList.FirstOrDefault(x => x.Id == finalMenuId);
			}
			viewModel.MenuDataId = parentMenuData.Id;
			viewModel.FinalMenuDataId = menuData.Id;
                //这里判断是否能点击。
                if (PreviewMenuClick != null & previewMenuClick)
                {
                    var leftArgs = new LeftMenuEventArgs();
                    PreviewMenuClick(this, leftArgs);
                    if (leftArgs.Handled)
                    {
                        //这里 可能是重定向到子菜单来执行的代码 所以需要取到最后一次执行的结果并进行判断
                        return;
                    }
                }
            if (MenuClick != null)
				MenuClick(this, menuData);
		}

		/// <summary>
		/// 重置菜单效果 如要重置 请调用重定向方法
		/// </summary>
		public void Reset()
		{
			var viewModel = DataContext as LeftMenuViewModel;
			// FinalMenuDataId keeps its value, so a later Redirect to the same final menu is still
			// filtered unless its id is 0 or in allowReClick.
			viewModel.MenuDataId = -1;
			viewModel.SecondMenuDataId = -1;
		}
	}

	/// <summary>
	/// A new instance goes to each PreviewMenuClick call; a handler sets Handled to stop the
	/// matching MenuClick.
	/// </summary>
	public class LeftMenuEventArgs : EventArgs
	{
		//是否处理
		public bool Handled { get; set; }

		public object Source { get; set; }
	}
}
