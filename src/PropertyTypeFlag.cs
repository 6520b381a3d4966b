/// <summary>
/// Flags for the kinds of properties: none, game, actor or both.
/// </summary>
[System.Flags]
public enum PropertyTypeFlag : byte
{
    /// <summary> Values: 0 (zero). No properties.</summary>
    None = 0x00,

    /// <summary> Values: 1. Bit 0 (one, last bit). Game properties.</summary>
    Game = 0x01,

    /// <summary> Values: 2. Bit 1. Actor properties.</summary>
    Actor = 0x02,

    /// <summary> Values: 3. Bit 0+1. A combination of Game and Actor.</summary>
    GameAndActor = 0x03
}
