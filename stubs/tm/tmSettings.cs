// Stand-in for the tm texture-batching library's settings asset (tmSettings): the defaults, as no asset ships here.
using tmUnity;

public class tmSettings : ScriptableSingleton<tmSettings>
{
	public bool ForceStaticGeometry;
}
