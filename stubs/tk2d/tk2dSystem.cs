// Stand-in for 2D Toolkit (tk2dSystem): the platform's texture set; there is no retina screen here.
public class tk2dSystem
{
	public static bool IsRetina
	{
		get { return false; }
	}
}
