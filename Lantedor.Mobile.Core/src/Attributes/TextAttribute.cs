namespace Lantedor.Mobile.Core.Attributes
{
    /// <summary>
    /// Text shown for an enum value: the text itself, or the key of a resource string when
    /// <see cref="IsResourceKey"/> is true. As a description it gives the text shown, so a
    /// converter that turns the text back into the enum value finds it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class TextAttribute : System.ComponentModel.DescriptionAttribute
    {
        public TextAttribute(string text, bool isResourceKey = false)
        {
            Text = text;
            IsResourceKey = isResourceKey;
        }

        /// <summary>
        /// The text, or the resource key.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// True when <see cref="Text"/> is the key of a resource string.
        /// </summary>
        public bool IsResourceKey { get; }

        public override string Description => IsResourceKey ? Resources.ResourcesProvider.GetString(Text) ?? Text : Text;
    }
}
