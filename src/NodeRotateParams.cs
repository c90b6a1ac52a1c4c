public enum NodeRotateParams
{
	Vertical,
	Horizontal
}
