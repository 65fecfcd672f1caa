using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Macro entity.
    /// </summary>
    public interface IMacroEntity : IEntity
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
        [Field("Code")]
        [FieldValidFlags(FieldChangesFlags.Code)]
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the execution integrity.
        /// </summary>
        /// <value>The execution integrity.</value>
        [Field("ExecutionIntegrity")]
        [FieldValidFlags(FieldChangesFlags.Code)]
        string ExecutionIntegrity { get; set; }

        /// <summary>
        /// The programming language.
        /// </summary>
        /// <value>The language.</value>
        [Field("Language")]
        [FieldValidFlags(FieldChangesFlags.Code)]
        string Language { get; }

        /// <summary>
        /// Sequential or parallel.
        /// </summary>
        /// <value>The loading strategy.</value>
        [Field("LoadingStrategy")]
        [FieldValidFlags(FieldChangesFlags.Code)]
        string LoadingStrategy { get; set; }

        /// <summary>
        /// If true, only one instance of the macro can run at a given time, either it will not run
        /// or one instance of the macro will be waiting in a queue.
        /// </summary>
        /// <value><c>true</c> if must be single instance; otherwise, <c>false</c>.</value>
        [Field("MustBeSingleInstance")]
        [FieldValidFlags(FieldChangesFlags.Code)]
        bool MustBeSingleInstance { get; set; }

        /// <summary>
        /// Executes the macro on the Security Center Service.
        /// </summary>
        /// <returns>The async.</returns>
        /// <param name="token">Token.</param>
        Task<IRestResponse> ExecuteAsync(CancellationToken? token = default);
    }
}
