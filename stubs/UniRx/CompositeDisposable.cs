// Stand-in for UniRx's CompositeDisposable and AddTo: handed on to System.Reactive's CompositeDisposable.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniRx
{
    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        private readonly System.Reactive.Disposables.CompositeDisposable inner = new System.Reactive.Disposables.CompositeDisposable();

        public int Count => inner.Count;
        public bool IsReadOnly => false;
        public void Add(IDisposable item) { inner.Add(item); }
        public bool Remove(IDisposable item) { return inner.Remove(item); }
        public void Clear() { inner.Clear(); }
        public bool Contains(IDisposable item) { return inner.Contains(item); }
        public void CopyTo(IDisposable[] array, int arrayIndex) { inner.CopyTo(array, arrayIndex); }
        public IEnumerator<IDisposable> GetEnumerator() { return inner.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public void Dispose() { inner.Dispose(); }
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            if (container == null) throw new ArgumentNullException(nameof(container));
            container.Add(disposable);
            return disposable;
        }
    }
}
