/// <summary>
/// A map node's reward as its JSON gives it: the kind and how much.
/// </summary>
public class CompleteNodeRewardData
{
	public NodeRewardType type;
	public int amount;
}
