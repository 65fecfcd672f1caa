using Lantedor.Media.Gateway.Client.Common;

namespace Lantedor.Mobile.Video.Extensions;

/// <summary>
/// Extensions for <see cref="PlayerState"/> helpers.
/// </summary>
public static class PlayerStateExtensions
{
    /// <summary>
    /// Tells if the player state is an error.
    /// </summary>
    /// <param name="state">The player state.</param>
    /// <returns><see langword="true"/> if it the state is an error; <see langword="false"/> otherwise.</returns>
    public static bool IsError(this PlayerState state)
    {
        // BeginReached and EndReached count as errors here, even though they are edges of the
        // recording rather than failures.
        return state == PlayerState.BeginReached ||
               state == PlayerState.EndReached ||
               state == PlayerState.NoVideoSequenceAvailable ||
               state == PlayerState.Error ||
               state == PlayerState.InsufficientSecurityInformation;
    }

    /// <summary>
    /// Tells if the player is loading.
    /// </summary>
    /// <param name="state">The player state.</param>
    /// <returns><see langword="true"/> if it is in a loading state; <see langword="false"/> otherwise.</returns>
    public static bool IsLoading(this PlayerState state)
    {
        // Paused and Stopped are not loading. IsStopped covers those.
        return state == PlayerState.Buffering ||
               state == PlayerState.Starting ||
               state == PlayerState.Rewinding ||
               state == PlayerState.WaitingForArchiverData ||
               state == PlayerState.AwaitingSynchronizedTime;
    }

    /// <summary>
    /// Tells if the player is playing.
    /// </summary>
    /// <param name="state">The player state.</param>
    /// <returns><see langword="true"/> if it is in a playing state; <see langword="false"/> otherwise.</returns>
    public static bool IsPlaying(this PlayerState state)
    {
        PlayerState playerState;
        // True only for Playing. Buffering and other active states count as not playing.
        switch (playerState = state)
        {
            case PlayerState.Playing:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Tells if the player is stopped.
    /// </summary>
    /// <param name="state">The player state.</param>
    /// <returns><see langword="true"/> if it is in a stop state; <see langword="false"/> otherwise.</returns>
    public static bool IsStopped(this PlayerState state)
    {
        // Paused is grouped with Stopped, so any check for stopped also matches a paused player.
        return state switch
        {
            PlayerState.Stopped => true,
            PlayerState.Paused => true,
            _ => false,
        };
    }
}
