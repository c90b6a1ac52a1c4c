/*
 * Overrides the two identifier properties of its generic base class with fixed strings.
 */
using UnityEngine;

public class BundlePrefixResources : BundlePrefixAbstract<BundlePrefixResources>
{
	internal override string AppID
	{
		get{return "runner";}
	}

	internal override string CompanyID
	{
		get{ return "com.dalnorex";}
	}
}
