using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Connection
{
    /// <summary>
    /// Contains all the constraints to apply while creating a new password.
    /// </summary>
    public class PasswordConstraints : IPasswordConstraints
    {
        /// <summary>
        /// Gets or sets the minimum number of characters.
        /// </summary>
        public int MinCharacters { get; set; }

        /// <summary>
        /// Gets or sets the minimum number of upper characters.
        /// </summary>
        public int MinUpperCharacters { get; set; }

        /// <summary>
        /// Gets or sets the minimum number of lower characters.
        /// </summary>
        public int MinLowerCharacters { get; set; }

        /// <summary>
        /// Gets or sets the minimum number of numerical characters.
        /// </summary>
        public int MinNumericalCharacters { get; set; }

        /// <summary>
        /// Gets or sets the minimum number of special characters.
        /// </summary>
        public int MinSpecialCharacters { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordConstraints"/> class.
        /// </summary>
        /// <param name="minCharacters">The minimum number of characters.</param>
        /// <param name="minUpperCharacters">The minimum number of upper characters.</param>
        /// <param name="minLowerCharacters">The minimum number of lower characters.</param>
        /// <param name="minNumericalCharacters">The minimum number of numerical characters.</param>
        /// <param name="minSpecialCharacters">The minimum number of special characters.</param>
        public PasswordConstraints(int minCharacters, int minUpperCharacters, int minLowerCharacters, int minNumericalCharacters, int minSpecialCharacters)
        {
            // Values are stored as given; nothing checks that the per-class minimums fit within
            // MinCharacters or are non-negative.
            this.MinCharacters = minCharacters;
            this.MinUpperCharacters = minUpperCharacters;
            this.MinLowerCharacters = minLowerCharacters;
            this.MinNumericalCharacters = minNumericalCharacters;
            this.MinSpecialCharacters = minSpecialCharacters;
        }
    }
}
