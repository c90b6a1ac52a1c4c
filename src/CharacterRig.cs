/// <summary>
/// The rig of a playable character (the hero of a gun).
/// </summary>
public class CharacterRig : Rig
{
}
