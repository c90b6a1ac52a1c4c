/// <summary>
/// Chunk edge masks, one bit per key in keyboard order.
/// </summary>
[System.Flags]
public enum Flags
{
	None = 0,
	Q = 1 << 0,
	W = 1 << 1,
	E = 1 << 2,
	R = 1 << 3,
	T = 1 << 4,
	Y = 1 << 5,
	U = 1 << 6,
	I = 1 << 7,
	O = 1 << 8,
	P = 1 << 9,
	A = 1 << 10,
	S = 1 << 11,
	D = 1 << 12,
	F = 1 << 13,
	G = 1 << 14,
	H = 1 << 15,
}
