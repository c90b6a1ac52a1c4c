// Plain stand-in for the AppsFlyer analytics service: events are recorded in memory (Events), nothing is sent or printed.
using System.Collections.Generic;

public class AppsFlyerManager : SingletonMonoBehaviour<AppsFlyerManager>
{
	public readonly List<string> Events = new List<string>();

	public void OnAvailibleNodeChanged()
	{
		Events.Add("available_node " + SingletonMonoBehaviour<Profile>.Instance.AvailableNode);
	}
}
