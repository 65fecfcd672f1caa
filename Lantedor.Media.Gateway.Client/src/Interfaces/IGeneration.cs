using System;

namespace Lantedor.Media.Gateway.Client.Interfaces
{
    /// <summary>
    /// Generation number is used by the server to detect calls that are not made
    /// by the API users. These calls have a number counter that increases every
    /// time a user takes an action that could create a new generation number. The
    /// client must keep track of the number and not return confusing data to the
    /// users when calling certain methods.
    /// Moreover every users perform actions differently, the client must decide
    /// how to deal with wrapping UInt32 into an Int32 or UInt64 so we can order each call
    /// and not conflict with other implementation. Comparison is done to help qualify actions;
    /// The higher the bigger the number is, the newest the action is.
    /// </summary>
    public interface IGeneration : IComparable<IGeneration>, IEquatable<IGeneration>
    {
        /// <summary>
        /// Carried as a signed int even though the source counter may be wider or unsigned, so
        /// ordering must survive wrap-around.
        /// </summary>
        int Number { get; }

        /// <summary>
        /// Create a new generation different from the current one.
        /// </summary>
        /// <returns>Current generation will be returned if Generation is null.
        /// A new generation will be returned if Generation is not null</returns>
        IGeneration Next();
        /// <summary>
        /// Saving the generation number as an int
        /// </summary>
        /// <returns>the interger generation number</returns>
        int Serialize();
    }
}
