using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Lantedor.Mobile.Core.Mvvm
{
    /// <summary>
    /// Object whose properties notify their changes, for bindings.
    /// </summary>
    public abstract class Bindable : INotifyPropertyChanged
    {
        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores <paramref name="value"/> and raises PropertyChanged for <paramref name="propertyName"/>
        /// when it differs from the stored value; returns true when it changed.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Like <see cref="SetProperty{T}(ref T, T, string)"/>, then calls <paramref name="onChanged"/>
        /// when the value changed.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, Action onChanged, [CallerMemberName] string propertyName = null)
        {
            if (!SetProperty(ref storage, value, propertyName))
            {
                return false;
            }

            onChanged?.Invoke();
            return true;
        }

        /// <summary>
        /// Like <see cref="SetProperty{T}(ref T, T, string)"/> for a setter that also names its
        /// property, as in <c>SetProperty(ref _name, value, () => Name)</c>, or that gives an
        /// expression to evaluate once the value changed, as in
        /// <c>SetProperty(ref _count, value, () => IsFull = _count &gt;= Max)</c>: the function is
        /// called after the change is raised.
        /// </summary>
        protected bool SetProperty<T, TResult>(ref T storage, T value, Func<TResult> onChanged, [CallerMemberName] string propertyName = null)
        {
            if (!SetProperty(ref storage, value, propertyName))
            {
                return false;
            }

            onChanged?.Invoke();
            return true;
        }

        /// <summary>
        /// Like <see cref="SetProperty{T, TResult}(ref T, T, Func{TResult}, string)"/>, then calls
        /// <paramref name="onChanged"/>.
        /// </summary>
        protected bool SetProperty<T, TResult>(ref T storage, T value, Func<TResult> propertySelector, Action onChanged, [CallerMemberName] string propertyName = null)
        {
            if (!SetProperty(ref storage, value, propertyName))
            {
                return false;
            }

            propertySelector?.Invoke();
            onChanged?.Invoke();
            return true;
        }

        /// <summary>
        /// Raises PropertyChanged for <paramref name="propertyName"/>; an empty name tells that all
        /// the properties changed.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null) =>
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Raises PropertyChanged for <paramref name="propertyName"/>.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Raises PropertyChanged with <paramref name="args"/>.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args) => PropertyChanged?.Invoke(this, args);
    }
}
