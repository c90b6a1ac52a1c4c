using UnityEngine;

/// <summary>
/// Slice angles of the map road pieces, from closed to open, and how fast they open.
/// </summary>
public class RoadSlicerConfig : MonoBehaviour
{
	[SerializeField] private RoadAngles lineFW = new RoadAngles(180f, 0f);
	[SerializeField] private RoadAngles lineBW = new RoadAngles(0f, 180f);
	[SerializeField] private RoadAngles cornerFW = new RoadAngles(0f, 90f);
	[SerializeField] private RoadAngles cornerBW = new RoadAngles(90f, 0f);
	[SerializeField] private float speedCoof = 360f;

	public RoadAngles LineFW { get { return lineFW; } }
	public RoadAngles LineBW { get { return lineBW; } }
	public RoadAngles CornerFW { get { return cornerFW; } }
	public RoadAngles CornerBW { get { return cornerBW; } }
	public float SpeedCoof { get { return speedCoof; } }
}
