// Local stand-in for the NuGet package Xamarin.Forms.Extended.InfiniteScrolling: the loader
// interface an ItemsSource implements, and the collection that implements it with delegates.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Xamarin.Forms.Extended
{
    public interface IInfiniteScrollLoader
    {
        bool CanLoadMore { get; }

        Task LoadMoreAsync();
    }

    public class InfiniteScrollCollection<T> : ObservableCollection<T>, IInfiniteScrollLoader
    {
        public InfiniteScrollCollection()
        {
        }

        public InfiniteScrollCollection(IEnumerable<T> items) : base(items)
        {
        }

        public Func<Task<IEnumerable<T>>> OnLoadMore { get; set; }

        public Func<bool> OnCanLoadMore { get; set; }

        public bool CanLoadMore
        {
            get { return OnCanLoadMore?.Invoke() ?? true; }
        }

        public async Task LoadMoreAsync()
        {
            var items = OnLoadMore != null ? await OnLoadMore() : null;
            if (items != null)
            {
                foreach (var item in items)
                {
                    Add(item);
                }
            }
        }
    }
}
