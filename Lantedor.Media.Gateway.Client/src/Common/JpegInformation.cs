using System;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Class to hold JPEG and information about it.
    /// </summary>
    public class JpegInformation
    {
        /// <summary>
        /// Photos timestamp
        /// </summary>
        public DateTime Timestamp { get; set; }
        
        /// <summary>
        /// Video generation the photo is from
        /// </summary>
        public int Generation { get; set; }
        /// <summary>
        /// The generation is a plain int here, as produced by Generation.Serialize.
        /// </summary>
        public JpegInformation(DateTime timestamp, int generation)
        {
            Timestamp = timestamp;
            Generation = generation;
        }
    }
}
