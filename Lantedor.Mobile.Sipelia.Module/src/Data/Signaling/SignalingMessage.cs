/*
 * A signaling message carries either a session description or an ICE candidate, tagged by its Type
 * string. The two factory methods set the tag together with the matching payload, and Match calls
 * one of two handlers based on that tag. Equality, hashing and ToString all go through a private
 * record of the three properties, so messages compare by value.
 */
namespace Lantedor.Mobile.Sipelia.Data.Signaling;

public class SignalingMessage : IEquatable<SignalingMessage>
{
    public String Type { get; set; }
    public SessionDescription SessionDescription { get; set; }
    public IceCandidate IceCandidate { get; set; }

    public static SignalingMessage CreateSdpMessage(SessionDescription sessionDescription)
    {
        return new SignalingMessage
        {
            SessionDescription = sessionDescription,
            Type = MessageTypes.Sdp
        };
    }

    public static SignalingMessage CreateCandidateMessage(IceCandidate iceCandidate)
    {
        return new SignalingMessage
        {
            IceCandidate = iceCandidate,
            Type = MessageTypes.IceCandidate
        };
    }

    /// <summary>
    /// Throws NotImplementedException when Type is neither tag, for example for a message built
    /// through the setters without a Type.
    /// </summary>
    public T Match<T>(Func<SessionDescription, T> sdpMessageHandler, Func<IceCandidate, T> iceCandidateMessageHandler)
    {
        return Type switch
        {
            MessageTypes.Sdp => sdpMessageHandler(this.SessionDescription),
            MessageTypes.IceCandidate => iceCandidateMessageHandler(this.IceCandidate),
            _ => throw new NotImplementedException()
        };
    }

    SignalingMessageContents Contents
        => new(Type, this.SessionDescription, this.IceCandidate);

    public override string ToString()
        => Contents.ToString();

    /// <summary>
    /// A null other gives a null Contents, which never equals the non-null left side, so the result
    /// is false.
    /// </summary>
    public bool Equals(SignalingMessage other)
        => Contents == other?.Contents;

    public override bool Equals(object other)
        => other is SignalingMessage message && Equals(message);

    public override int GetHashCode()
        => Contents.GetHashCode();

    record SignalingMessageContents(String Type, SessionDescription SessionDescription, IceCandidate IceCandidate);

    private static class MessageTypes
    {
        public const String Sdp = "sdp";
        public const String IceCandidate = "candidate";
    }
}
