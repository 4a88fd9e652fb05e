/// <summary>
/// The game server's response wrapper that the network delegates name; nothing reads it yet.
/// </summary>
public class ResponsePackage {
}
