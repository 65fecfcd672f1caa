using System;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Internal model for commands sent to playback thread.
    /// </summary>
    public class PlaybackCommand
    {
        /// <summary>
        /// Command type.
        /// </summary>
        public PlaybackCommandType CommandType { get; set; }
        
        /// <summary>
        /// Seek time.
        /// </summary>
        public DateTime? SeekTime { get; set; }
        
        /// <summary>
        /// Speed. 
        /// </summary>
        public double? Speed { get; set; }
        
        /// <summary>
        /// Generation of the command.
        /// </summary>
        public int Generation { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            // Commands without a seek time print only their type, even when a speed is set.
            if (SeekTime.HasValue)
            {
                if (Speed.HasValue)
                    return $"{CommandType}(seek) at {SeekTime} {new PlaySpeed(Speed.Value)} - GEN#{Generation}";
                return $"{CommandType}(seek) at {SeekTime} - GEN#{Generation}";
            }
            return CommandType.ToString();
        }
    }
}
