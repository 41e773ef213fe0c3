/*
 * Tag bar bound to an observable collection of tags, each tying a display name to a parameter
 * object. Pages add and remove tags by parameter through the public methods, which raise no event;
 * only the two remove buttons raise OnRemoveTags with the tags they took away.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Valnetia.ViewModels;

namespace Valnetia.Pages.Common
{
    /// <summary>
    /// 用户在界面上移除了查询条件标签
    /// </summary>
    public delegate void RemoveTagsEventHandler(List<TagDataViewModel> tagDataViewModels);

    /// <summary>
    /// 查询条件标签栏：显示已选的条件，可逐个或全部移除
    /// </summary>
    public partial class TagParts : Border
    {
        /// <summary>
        /// 标签被用户移除时触发（页面据此取消下拉框中的选择）
        /// </summary>
        public event RemoveTagsEventHandler OnRemoveTags;

        /// <summary>
        /// 当前的标签
        /// </summary>
        public ObservableCollection<TagDataViewModel> Tags { get; } = new ObservableCollection<TagDataViewModel>();

        public TagParts()
        {
            InitializeComponent();
            ItemsTags.ItemsSource = Tags;
        }

        /// <summary>
        /// 添加条件的标签（同一条件只加一次）
        /// </summary>
        public void AddTagByParameter(string tagName, object parameter)
        {
            // Parameters are compared with object ==, that is by reference: the same instance
            // counts as a duplicate, but an equal separate object or a separately boxed value does
            // not.
            if (Tags.All(t => t.Parameter != parameter))
            {
                Tags.Add(new TagDataViewModel { TagName = tagName, Parameter = parameter });
            }
        }

        /// <summary>
        /// 移除条件的标签
        /// </summary>
        public void RemoveTagByParameter(object parameter)
        {
            // Copied with ToList first, because removing from the collection while enumerating it
            // would throw.
            foreach (var tag in Tags.Where(t => t.Parameter == parameter).ToList())
            {
                Tags.Remove(tag);
            }
        }

        private void BtnRemoveTag_Click(object sender, RoutedEventArgs e)
        {
            var tag = (sender as Button).DataContext as TagDataViewModel;
            Tags.Remove(tag);
            OnRemoveTags?.Invoke(new List<TagDataViewModel> { tag });
        }

        private void BtnClearTags_Click(object sender, RoutedEventArgs e)
        {
            // The snapshot is taken before Clear so the event still receives the removed tags.
            var removed = Tags.ToList();
            Tags.Clear();
            OnRemoveTags?.Invoke(removed);
        }
    }
}
