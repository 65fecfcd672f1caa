namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// PasswordConstraints
	/// </summary>
	public interface IPasswordConstraints
	{
		/// <summary>
		/// Min Characters
		/// </summary>
		int MinCharacters { get; set; }
		/// <summary>
		/// Min Lower Characters
		/// </summary>
		int MinLowerCharacters { get; set; }
		/// <summary>
		/// Min Numerical Characters
		/// </summary>
		int MinNumericalCharacters { get; set; }
		/// <summary>
		/// Min Special Characters
		/// </summary>
		int MinSpecialCharacters { get; set; }
		/// <summary>
		/// Min Upper Characters
		/// </summary>
		int MinUpperCharacters { get; set; }
	}
}
