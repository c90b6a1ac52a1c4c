// Stand-in for 2D Toolkit (tk2dSprite): see tk2dBaseSprite.
public class tk2dSprite : tk2dBaseSprite
{
}
