/// <summary>
/// Store ids of the six gem packs.
/// </summary>
public static class Gems
{
	public const string BLUE_GEM = "blue_gem";
	public const string RED_GEM = "red_gem";
	public const string GREEN_GEM = "green_gem";
	public const string PINK_GEM = "pink_gem";
	public const string YELLOW_GEM = "yellow_gem";
	public const string PURPLE_GEM = "purple_gem";
}
