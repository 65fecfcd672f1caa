/*
 * Turns a property-access lambda into a root-first list of property names and the object the first
 * name is read from. It then builds a chain of Node objects, one per name. Each node subscribes to
 * PropertyChanged on its owner. When that property changes, the node moves the next node onto the
 * property's new value and then calls the callback, so a replaced Item is no longer watched and
 * its replacement is.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace Lantedor.Mobile.Core.Commands
{
    /// <summary>
    /// Watches the property named by an expression such as <c>() => IsBusy</c> or
    /// <c>() => Item.Name</c> and calls back when it, or any object on the way to it, changes.
    /// </summary>
    internal sealed class PropertyObserver
    {
        private readonly Action _onChanged;
        private readonly Node _root;

        private PropertyObserver(object rootOwner, IReadOnlyList<string> path, Action onChanged)
        {
            _onChanged = onChanged;
            // Head of the chain. It creates the deeper nodes itself as Attach walks down the
            // shared path.
            _root = new Node(path, 0, onChanged);
            _root.Attach(rootOwner);
        }

        /// <summary>
        /// Starts watching the property chain of <paramref name="propertyExpression"/>; returns null
        /// when the expression names no property of an object that raises PropertyChanged.
        /// </summary>
        public static PropertyObserver Observe(LambdaExpression propertyExpression, Action onChanged)
        {
            var path = new List<string>();
            Expression current = propertyExpression.Body;
            // Strips one conversion, such as the boxing added when a value-type property is
            // returned as object.
            if (current is UnaryExpression { NodeType: ExpressionType.Convert or ExpressionType.ConvertChecked } conversion)
            {
                current = conversion.Operand;
            }

            // Walks from the last property back to the root, inserting each name at the front. For
            // () => Item.Name the path ends as [Item, Name], and current is the expression Item is
            // read from.
            while (current is MemberExpression { Member: PropertyInfo } member)
            {
                path.Insert(0, member.Member.Name);
                current = member.Expression;
            }

            // A lambda such as () => _field or a method call names no property, so it throws here.
            if (path.Count == 0)
            {
                throw new ArgumentException($"The expression {propertyExpression} does not name a property.", nameof(propertyExpression));
            }

            var owner = Evaluate(current);
            return new PropertyObserver(owner, path, onChanged);
        }

        /// <summary>
        /// Gets the value under the property chain without compiling where it can. A static
        /// property's missing target gives null, a constant gives its value (such as a captured
        /// this), and a field is read recursively (such as a closure's captured variable). Anything
        /// else is compiled and invoked once.
        /// </summary>
        private static object Evaluate(Expression expression)
        {
            switch (expression)
            {
                case null:
                    return null;
                case ConstantExpression constant:
                    return constant.Value;
                case MemberExpression { Member: FieldInfo field } fieldAccess:
                    return field.GetValue(Evaluate(fieldAccess.Expression));
                default:
                    return Expression.Lambda(expression).Compile().DynamicInvoke();
            }
        }

        private sealed class Node
        {
            private readonly IReadOnlyList<string> _path;
            private readonly int _index;
            private readonly Action _onChanged;
            private INotifyPropertyChanged _owner;
            private Node _next;

            public Node(IReadOnlyList<string> path, int index, Action onChanged)
            {
                _path = path;
                _index = index;
                _onChanged = onChanged;
            }

            private string PropertyName => _path[_index];

            /// <summary>
            /// Unsubscribes from the previous owner first, so a node never listens to two owners.
            /// An owner without PropertyChanged is not subscribed to, but its property is still
            /// read so deeper nodes can attach. A null owner passes null down the rest of the
            /// chain.
            /// </summary>
            public void Attach(object owner)
            {
                Detach();
                _owner = owner as INotifyPropertyChanged;
                if (_owner != null)
                {
                    _owner.PropertyChanged += OnOwnerPropertyChanged;
                }

                if (_index + 1 < _path.Count)
                {
                    // Made once and reused, so re-attaching it detaches it from its previous
                    // owner.
                    _next ??= new Node(_path, _index + 1, _onChanged);
                    _next.Attach(ReadValue(owner));
                }
            }

            private void Detach()
            {
                if (_owner != null)
                {
                    _owner.PropertyChanged -= OnOwnerPropertyChanged;
                    _owner = null;
                }
            }

            /// <summary>
            /// Reads the property by reflection, public or not. The result is null when the owner
            /// is null or has no such property.
            /// </summary>
            private object ReadValue(object owner) =>
                owner?.GetType().GetProperty(PropertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(owner);

            private void OnOwnerPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // A null or empty name means every property changed. Only that, or this node's own
                // name, goes on.
                if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName != PropertyName)
                {
                    return;
                }

                if (_next != null)
                {
                    // Reads from the sender and re-attaches the rest of the chain before the
                    // callback, so the callback already sees the new objects.
                    _next.Attach(ReadValue(sender));
                }

                _onChanged();
            }
        }
    }
}
