/// <summary>
/// A part of a chat room that has a channel of its own; a room keeps its subchannels by channel.
/// </summary>
public class ChatRoomSubchannel
{
}
