// Local stand-in for the NuGet package Xamarin.Forms.Extended.InfiniteScrolling
// (Xamarin.Forms.Extended.InfiniteScrollBehavior). When the ListView reports its last item
// appearing (ItemAppearing, sent by the renderer on a device or by ListView.SendCellAppearing in a
// test), it loads more through the ItemsSource's IInfiniteScrollLoader, and keeps IsLoadingMore
// true while that runs.
using System;
using System.Collections;
using System.Linq;

namespace Xamarin.Forms.Extended
{
    public class InfiniteScrollBehavior : Behavior<ListView>
    {
        public static readonly BindableProperty IsLoadingMoreProperty = BindableProperty.Create(nameof(IsLoadingMore),
            typeof(bool), typeof(InfiniteScrollBehavior), false, BindingMode.OneWayToSource);

        private ListView _listView;

        public bool IsLoadingMore
        {
            get { return (bool)GetValue(IsLoadingMoreProperty); }
            set { SetValue(IsLoadingMoreProperty, value); }
        }

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            _listView = bindable;
            // A behavior does not inherit the binding context; it follows its ListView's.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnListViewBindingContextChanged;
            bindable.ItemAppearing += OnItemAppearing;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            bindable.BindingContextChanged -= OnListViewBindingContextChanged;
            bindable.ItemAppearing -= OnItemAppearing;
            _listView = null;
            BindingContext = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnListViewBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = ((ListView)sender).BindingContext;
        }

        private async void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (IsLoadingMore || _listView == null || !IsLastItem(_listView.ItemsSource, e)
                || !(_listView.ItemsSource is IInfiniteScrollLoader loader) || !loader.CanLoadMore)
            {
                return;
            }
            IsLoadingMore = true;
            try
            {
                await loader.LoadMoreAsync();
            }
            finally
            {
                IsLoadingMore = false;
            }
        }

        private static bool IsLastItem(IEnumerable items, ItemVisibilityEventArgs e)
        {
            if (items == null)
            {
                return false;
            }
            var list = items as IList ?? items.Cast<object>().ToList();
            if (list.Count == 0)
            {
                return false;
            }
            if (e.ItemIndex >= 0)
            {
                return e.ItemIndex == list.Count - 1;
            }
            return Equals(list[list.Count - 1], e.Item);
        }
    }
}
