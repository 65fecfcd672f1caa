using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
	/// <summary>
	/// Macro entity.
	/// </summary>
	[EntityType("Macros", typeof(IMacroEntity), typeof(MacroEntity))]
	public class MacroEntity : Entity, IMacroEntity
	{
		/// <summary>
		/// Gets or sets the code.
		/// </summary>
		/// <value>The code.</value>
		[Field("Code")]
		[FieldValidFlags(FieldChangesFlags.Code)]
		public string Code
		{
			// Code, ExecutionIntegrity, Language, LoadingStrategy and MustBeSingleInstance all
			// carry the Code change flag, so they are tagged as one change category.
			get { return GetField(); }
			set { SetField(value); }
		}

		/// <summary>
		/// Gets or sets the execution integrity.
		/// </summary>
		/// <value>The execution integrity.</value>
		[Field("ExecutionIntegrity")]
		[FieldValidFlags(FieldChangesFlags.Code)]
		public string ExecutionIntegrity
		{
			get { return GetField(); }
			set { SetField(value); }
		}

		/// <summary>
		/// The programming language.
		/// </summary>
		/// <value>The language.</value>
		[Field("Language")]
		[FieldValidFlags(FieldChangesFlags.Code)]
		public string Language
		{
			// Has no setter, so the language can be read but not changed through this class.
			get { return GetField(); }
		}

		/// <summary>
		/// Sequential or parallel.
		/// </summary>
		/// <value>The loading strategy.</value>
		[Field("LoadingStrategy")]
		[FieldValidFlags(FieldChangesFlags.Code)]
		public string LoadingStrategy
		{
			get { return GetField(); }
			set { SetField(value); }
		}

		/// <summary>
		/// If true, only one instance of the macro can run at a given time, either it will not run
		/// or one instance of the macro will be waiting in a queue.
		/// </summary>
		/// <value><c>true</c> if must be single instance; otherwise, <c>false</c>.</value>
		[Field("MustBeSingleInstance")]
		[FieldValidFlags(FieldChangesFlags.Code)]
		public bool MustBeSingleInstance
		{
			get { return GetField<bool>(); }
			set { SetField(value); }
		}

		/// <inheritdoc/>
		public MacroEntity() : base("Macros")
		{

		}

		/// <summary>
		/// Wraps an existing entity through the base class. The "Macros" type is set only by the
		/// parameterless constructor.
		/// </summary>
		public MacroEntity(IEntity source) : base(source)
		{

		}

		/// <summary>
		/// Executes the macro on the Security Center Service.
		/// </summary>
		/// <returns>The async.</returns>
		/// <param name="token">Token.</param>
		public Task<IRestResponse> ExecuteAsync(CancellationToken? token = default)
		{
			// Unlike the permit polygon call, this returns the raw response whatever its status.
			// Callers must check the status code themselves, because a failed execution does not
			// throw here. The optional token is passed on to the request.
			return ExecuteRequestTransactionAsync("Execute", "POST", null, response => Task.FromResult(response), token);
		}
	}
}
