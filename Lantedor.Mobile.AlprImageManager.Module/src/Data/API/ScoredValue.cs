using System;

namespace Lantedor.Mobile.AlprImageManager.Data.API
{
    /// <summary>
    /// Represents a scored value
    /// </summary>
    [Serializable]
    public sealed class ScoredValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScoredValue"/> class.
        /// </summary>
        /// <param name="value">
        /// The score <see cref="string" /> value.
        /// </param>
        /// <param name="score">
        /// The <see cref="float"/> vaue representing the score weight.
        /// </param>
        public ScoredValue(string value, float? score)
        {
            // Score may be null; the converter treats a null score as below its retention
            // threshold.
            Value = value;
            Score = score;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public string Value { get; }

        /// <summary>
        /// Gets the score.
        /// </summary>
        public float? Score { get; }

        /// <summary>
        /// Returns a new default <see cref="ScoredValue"/> instance.
        /// </summary>
        public static ScoredValue CreateDefault() => new ScoredValue("", -1);
    }
}
