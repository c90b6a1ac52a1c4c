// Stand-in for 2D Toolkit (tk2dSpriteCollectionData): a sprite collection, named by the first commit's
// tk2dRuntime.ISpriteCollectionForceBuild; no collection is built here.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
