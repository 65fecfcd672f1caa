using System;
using System.Collections.Generic;

namespace Lantedor.Mobile.Application.Data
{
    /// <summary>
    /// Object containing user sign-in information
    /// </summary>
    public sealed record SignInInfo
    {
        private readonly List<string> _loadBalancedDirectories;
        private readonly string _alias;

        /// <summary>
        /// Gets or sets the directory
        /// </summary>
        public string Directory { get; init; }

        /// <summary>
        /// Parameter named Directory so the record can be built and deconstructed positionally like
        /// a positional record.
        /// </summary>
        public SignInInfo(string Directory) => this.Directory = Directory;

        /// <summary>
        /// Gets an identifier for this object
        /// </summary>
        public string Id => Directory + " - " + Username;
        
        /// <summary>
        /// Depends on GetHashCode, which returns 0 whenever Username is null, so entries without a
        /// username share an id per directory.
        /// </summary>
        public string OldId => $"{Directory.ToUpper()}-{GetHashCode()}";

        /// <summary>
        /// A list with the directory the onboarding server is pointing at
        /// </summary>
        public List<string> LoadBalancedDirectories
        {
            // The getter never returns null but hands out a new empty list each call when unset,
            // so adding to it is lost.
            get => _loadBalancedDirectories ?? new List<string>();
            init => _loadBalancedDirectories = value;
        }

        public string Username { get; init; }

        /// <summary>
        /// Gets or sets the user given display name for the current directory.
        /// </summary>
        public string Alias
        {
            get => _alias;
            // Whitespace-only aliases are stored as null, so the comparer falls back to Directory.
            init => _alias = string.IsNullOrWhiteSpace(value) ? null : value;
        }

        public string OpenIdProviderId { get; init; }

        public bool WasCreatedWithOpenId => OpenIdProviderId != null;

        public bool HasAlias => !string.IsNullOrWhiteSpace(Alias);

        public SignInInfo() : this(string.Empty)
        {
        }

        /// <inheritdoc />
        public bool Equals(SignInInfo other)
        {
            // Equality uses Directory and Username only, so entries differing by alias or provider
            // count as the same sign-in.
            return other != null && 
                   this.Directory == other.Directory && 
                   this.Username == other.Username;
        }

        public override int GetHashCode()
        {
            var hashCode = 431373374;
            hashCode = hashCode * -1521134295 + GetStableHashCode(Directory);
            var hashUsername = Username is null ? (int?)null : GetStableHashCode(Username);

            // With no username the hash is 0 regardless of Directory.
            if (!hashUsername.HasValue)
            {
                return 0;
            }

            return hashCode * -1521134295 + hashUsername.Value;
        }

        /// <summary>
        /// String hash that is the same in every process (h * 31 + c over the characters), unlike
        /// string.GetHashCode, so OldId stays the same across launches.
        /// </summary>
        private static int GetStableHashCode(string value)
        {
            var hash = 0;
            foreach (var c in value)
            {
                hash = hash * 31 + c;
            }

            return hash;
        }

        public void Deconstruct(out string Directory)
        {
            Directory = this.Directory;
        }
    }

    /// <summary>
    /// Creates a comparer to be used when we manipulate a sortable and readable list
    /// </summary>
    public sealed class SignInInfoComparerByDirectoryDisplayNameAndUserName : IComparer<SignInInfo>
    {
        /// <inheritdoc />
        public int Compare(SignInInfo x, SignInInfo y)
        {
            // Alias replaces the directory when sorting; the username is appended with no
            // separator. Null entries are not handled.
            var xValue = (x.Alias ?? x.Directory) + x.Username;
            var yValue = (y.Alias ?? y.Directory) + y.Username;

            // Ordinal comparison is case-sensitive: "B" sorts before "a".
            return string.CompareOrdinal(xValue, yValue);
        }
    }
}
