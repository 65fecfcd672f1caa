namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// An object watched for leaks: held weakly, so watching it does not keep it alive.
    /// </summary>
    public sealed class MemoryTarget
    {
        private readonly WeakReference _reference;

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryTarget"/> class for <paramref name="target"/>.
        /// </summary>
        public MemoryTarget(object target)
        {
            _reference = new WeakReference(target);
            Name = target?.GetType().FullName ?? string.Empty;
        }

        /// <summary>
        /// Gets the type name of the watched object, kept for reporting after it is collected.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets whether the watched object is still in memory.
        /// </summary>
        public bool IsAlive => _reference.IsAlive;
    }
}
